/*
 * Runs LifeJob at the start of the simulation group, passing the frame's delta time and the
 * PlayerTag singleton; the system is not created automatically.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;

[DisableAutoCreation]
[BurstCompile(CompileSynchronously = true)]
[UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
public partial struct LifeTimeManageSystem : ISystem
{
    [BurstCompile(CompileSynchronously = true)]
    public void OnCreate(ref SystemState state)
    {
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        var job = new LifeJob()
        {
            delta = SystemAPI.Time.DeltaTime,
            eCB = new EntityCommandBuffer.ParallelWriter(),
            playerEntity = SystemAPI.GetSingletonEntity<PlayerTag>()
        };
        state.Dependency = job.Schedule(state.Dependency);
        // Waits here, so LifeTime and IsDestroy changes finish before the update returns.
        state.Dependency.Complete();
    }
}
