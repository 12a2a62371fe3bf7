using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;

[BurstCompile]
[UpdateInGroup(typeof(LateSimulationSystemGroup))]
[UpdateBefore(typeof(BulletCollisionSystem))]
public partial struct FireBulletSystem : ISystem
{
}
