// A plain stand-in for Unity's engine (Unity.Physics): bodies are spheres, gathered once a frame, and a
// sphere cast finds those it touches on its way.
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace Unity.Physics.Systems
{
    public class BuildPhysicsWorld { }
}

namespace Unity.Physics
{
    public struct CollisionFilter
    {
        public uint BelongsTo, CollidesWith;
    }

    public struct ColliderCastHit
    {
        public Entity Entity;
    }

    // A body: a sphere at the entity's LocalTransform position.
    public struct PhysicsSphereCollider : IComponentData
    {
        public float Radius;
        public uint BelongsTo;
    }

    public struct PhysicsWorldSingleton : IComponentData
    {
        readonly (Entity entity, float3 position, PhysicsSphereCollider sphere)[] bodies;

        internal PhysicsWorldSingleton(EntityManager manager) =>
            bodies = manager.Matching([typeof(PhysicsSphereCollider), typeof(LocalTransform)], [])
                .Select(e => (e, manager.GetComponentData<LocalTransform>(e).Position, manager.GetComponentData<PhysicsSphereCollider>(e)))
                .ToArray();

        public void SphereCastAll(float3 origin, float radius, float3 direction, float maxDistance,
            ref NativeList<ColliderCastHit> allHits, CollisionFilter filter)
        {
            var path = direction * maxDistance;
            foreach (var (entity, position, sphere) in bodies)
            {
                var along = math.dot(path, path) > 0 ? Math.Clamp(math.dot(position - origin, path) / math.dot(path, path), 0, 1) : 0;
                // Only the body's BelongsTo is tested against the cast's CollidesWith here,
                // whereas Unity.Physics also requires the cast's BelongsTo to match the body's
                // CollidesWith.
                if ((sphere.BelongsTo & filter.CollidesWith) != 0 && math.length(origin + path * along - position) <= radius + sphere.Radius)
                    allHits.Add(new ColliderCastHit { Entity = entity });
            }
        }
    }
}
