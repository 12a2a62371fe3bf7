using Unity.Burst;
using Unity.Entities;

/// <summary>
/// Remaining lifetime, written from the spawner's buffered life value each frame.
/// </summary>
[BurstCompile]
public struct LifeTime : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
    public float Value;
}

[BurstCompile]
public struct ProjectilelifeTime : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
    public float Value;
}

[BurstCompile]
public struct IsDestroy : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter, global::Unity.Entities.IEnableableComponent
{
}
