using Unity.Burst;
using Unity.Entities;

[BurstCompile]
public struct ProjectileMoveSpeed : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
    /// <summary>
    /// Projectile travel speed.
    /// </summary>
    public float Value;
}
