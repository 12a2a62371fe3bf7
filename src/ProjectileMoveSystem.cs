/*
 * Moves every ProjectileTag entity along its own local right axis, after enemy movement and before
 * bullet collision in the late simulation group.
 */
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
    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        foreach (var (transform, speed) in SystemAPI.Query<RefRW<LocalTransform>, ProjectileMoveSpeed>().WithAll<ProjectileTag>())
        {
            // Distance is speed times frame time; speed 5 at dt 0.02 gives 0.1 units along
            // Right().
            transform.ValueRW.Position += speed.Value * SystemAPI.Time.DeltaTime * transform.ValueRO.Right();
        }
    }
}
