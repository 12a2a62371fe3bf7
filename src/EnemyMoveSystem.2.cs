using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Physics;
using Unity.Transforms;

[UpdateInGroup(typeof(LateSimulationSystemGroup))]
[UpdateBefore(typeof(BulletCollisionSystem))]
[BurstCompile]
public partial struct EnemyMoveSystem : ISystem
{
}
