/*
 * Stores a projectile prefab entity and tags projectile entities.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;

[BurstCompile]
public struct ProjectilePrefab : IComponentData
{
    public Entity Value;
}

[BurstCompile]
public struct ProjectileTag : IComponentData
{
}
