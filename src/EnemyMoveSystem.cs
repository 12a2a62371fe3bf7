/*
 * Steers every EnemyTag entity toward the one PlayerTag entity. It looks the player up each
 * update, turns each enemy about Z to face it, and moves it one unit per second toward it.
 */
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
    EntityManager entityManager;
    Entity TargetEntity;

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        entityManager = state.EntityManager;
        // GetSingletonEntity throws unless exactly one entity matches.
        TargetEntity = SystemAPI.QueryBuilder().WithAll<PlayerTag>().WithOptions(EntityQueryOptions.IncludeSystems).Build()
            .GetSingletonEntity();
        
        foreach (var (enemyTag, transform) in SystemAPI.Query<EnemyTag,RefRW<LocalTransform>>())
        {
            var direction = entityManager.GetComponentData<LocalTransform>(TargetEntity).Position -
                            transform.ValueRO.Position;
            // Example: a direction of (0, 1) gives π/2, turning the local X axis to point up.
            var angle = math.atan2(direction.y, direction.x);
            transform.ValueRW.Rotation = quaternion.Euler(new float3(0, 0, angle));

            // normalizesafe yields zero when the enemy sits on the player, avoiding NaN.
            transform.ValueRW.Position +=
                math.normalizesafe(direction) * SystemAPI.Time.DeltaTime;
        }
    }
}
