/*
 * Marks enemies touched by projectiles for destruction. Each frame it scans every entity, and for
 * each one with ProjectileTag it advances a local copy of its position along its right axis by
 * speed times delta time. It then tests a sphere of half its ProjectileSize at that point against
 * the Enemy layer. Every enemy hit gets IsDestroying through a command buffer that is played back
 * at once.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Physics;
using Unity.Transforms;

[BurstCompile]
[UpdateInGroup(typeof(LateSimulationSystemGroup))]
public partial struct BulletCollisionSystem : ISystem
{
    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        var em = state.EntityManager;
        var entities = em.GetAllEntities(Allocator.Temp);
        var physicsWorld = SystemAPI.GetSingleton<PhysicsWorldSingleton>();

        foreach (var projectile_entity in entities)
        {
            if (em.HasComponent<ProjectileTag>(projectile_entity))
            {
                var transform = em.GetComponentData<LocalTransform>(projectile_entity);
                var projectileSize = em.GetComponentData<ProjectileSize>(projectile_entity);
                var speed = em.GetComponentData<ProjectileMoveSpeed>(projectile_entity);

                // Example: speed 10 and delta time 0.02 give a step of 0.2 units along the local X
                // axis.
                transform.Position += speed.Value * SystemAPI.Time.DeltaTime * transform.Right();

                NativeList<ColliderCastHit> Hits = new NativeList<ColliderCastHit>(Allocator.Temp);

                // With a zero direction the start and end of the cast coincide, so the sphere is
                // tested only where it sits. A size of 0.4 gives a radius of 0.2.
                physicsWorld.SphereCastAll(transform.Position, projectileSize.Size / 2, float3.zero, // forward는 float3.zero
                    1,
                    ref Hits, new CollisionFilter
                    {
                        BelongsTo = (uint)CollisionLayer.Default,
                        CollidesWith = (uint)CollisionLayer.Enemy
                    });

                var ecb = new EntityCommandBuffer(Allocator.TempJob);
                
                foreach (var hit in Hits)
                {
                    ecb.AddComponent<IsDestroying>(hit.Entity);
                }
                
                state.Dependency.Complete();
                ecb.Playback(state.EntityManager);
                ecb.Dispose();
                Hits.Dispose();
            }
        }
    }
}
