/*
 * Spawns a projectile from every entity with FireProjectileTag each frame. Each projectile takes
 * the shooter's position and rotation at scale 0.2, plus a LifeTime copied from its
 * ProjectilelifeTime.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;
using Unity.Transforms;

[UpdateInGroup(typeof(SimulationSystemGroup))]
[UpdateBefore(typeof(TransformSystemGroup))]
[UpdateBefore(typeof(BulletCollisionSystem))]
[BurstCompile]
public partial struct FireBulletSystem : ISystem
{
    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        // Spawns are buffered because instantiating inside the query loop would be a structural
        // change during iteration. Playback happens after the loop.
        EntityCommandBuffer ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);
        foreach (var (projectilePrefab,transform,projectilelifeTime) in SystemAPI.Query<ProjectilePrefab,LocalTransform,ProjectilelifeTime>().WithAll<FireProjectileTag>())
        {
            var bullet = ecb.Instantiate(projectilePrefab.Value);
            LocalTransform newtransform = LocalTransform.FromPositionRotationScale(transform.Position, transform.Rotation, 0.2f);
            ecb.SetComponent<LocalTransform>(bullet, newtransform);
            ecb.AddComponent(bullet, new LifeTime() { Value = projectilelifeTime.Value }); 
        }

        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
