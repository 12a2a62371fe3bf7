using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;

/// <summary>
/// Entity to instantiate when firing a projectile.
/// </summary>
[BurstCompile]
public struct ProjectilePrefab : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
    public Entity Value;
}

[BurstCompile]
public struct ProjectileTag : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
}
