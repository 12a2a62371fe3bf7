using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;

[DisableAutoCreation]
[BurstCompile(CompileSynchronously = true)]
[UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
public partial struct LifeTimeManageSystem : ISystem
{
    /// <summary>
    /// Not auto-created; it runs only when added to a world explicitly.
    /// </summary>
    [BurstCompile(CompileSynchronously = true)]
    public void OnCreate(ref SystemState state)
    {
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        float delta = SystemAPI.Time.DeltaTime;
        var job1 = new LifeJob()
        {
            delta = delta,
            eCB = new Unity.Entities.EntityCommandBuffer.ParallelWriter(),
            playerEntity = Unity.Entities.SystemAPI.GetSingletonEntity<PlayerTag>()
        };
        state.Dependency = job1.Schedule(state.Dependency);
        // Completes immediately so later systems in the frame see the job's results.
        state.Dependency.Complete();
    }
}
