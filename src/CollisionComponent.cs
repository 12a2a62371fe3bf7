/*
 * Holds projectile size data, a destroying tag, and collision layer values.
 */
using Unity.Entities;

public struct ProjectileSize : IComponentData
{
    public float Size;
}

public enum CollisionLayer
{
    Default = 1,
    Enemy = 64
}

public struct IsDestroying : IComponentData
{
}
