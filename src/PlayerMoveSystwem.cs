/*
 * Schedules PlayerMoveJob in parallel each frame, first in the simulation group, with the frame's
 * delta time.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;

[BurstCompile]
[UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
public partial struct PlayerMoveSystwem : ISystem
{
    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        var job = new PlayerMoveJob
        {
            dt = SystemAPI.Time.DeltaTime
        };
        // Not completed here; later systems chain on the stored dependency.
        state.Dependency = job.ScheduleParallel(state.Dependency);
    }
}
