/*
 * Declares a system ordered last in the simulation group, excluded from automatic creation, whose
 * creation step does nothing.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;

[DisableAutoCreation]
[BurstCompile(CompileSynchronously = true)]
[UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
public partial struct IsDestroyManageSystrem : ISystem
{
    [BurstCompile(CompileSynchronously = true)]
    public void OnCreate(ref SystemState state)
    {
    }
}
