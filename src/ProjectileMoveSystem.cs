using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Physics;
using Unity.Transforms;

[BurstCompile]
[WithPresent(typeof(IsDestroy))]
[UpdateInGroup(typeof(LateSimulationSystemGroup))]
[UpdateAfter(typeof(EnemyMoveSystem))]
[UpdateBefore(typeof(BulletCollisionSystem))]
public partial struct ProjectileMoveSystem : ISystem
{
}
