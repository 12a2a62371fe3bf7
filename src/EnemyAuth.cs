/*
 * Bakes an enemy authoring object into a dynamic entity tagged with EnemyTag, which
 * EnemyMoveSystem queries to steer it.
 */
using Unity.Burst;
using Unity.Entities;
using UnityEngine;

[BurstCompile]
public class EnemyAuth : MonoBehaviour
{
    [BurstCompile]
    private class EnemyAuthBaker : Baker<EnemyAuth>
    {
        [BurstCompile]
        public override void Bake(EnemyAuth authoring)
        {
            // Dynamic usage keeps LocalTransform on the entity, which the movement system writes
            // each frame.
            var enemyEntity = GetEntity(TransformUsageFlags.Dynamic);
            AddComponent(enemyEntity, new EnemyTag());
        }
    }
}

[BurstCompile]
public struct EnemyTag : IComponentData
{
}
