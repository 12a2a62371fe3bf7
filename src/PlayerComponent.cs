using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;

/// <summary>
/// Player movement speed, scaled by frame delta time when moving.
/// </summary>
[BurstCompile]
public struct PlayerMoveSpeed : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
    public float Value;
}

/// <summary>
/// Movement input read by the movement job.
/// </summary>
[BurstCompile]
public struct PlayerMoveInput : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
    public float2 Value;
}

[BurstCompile]
public struct PlayerTag : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
}

[BurstCompile]
public struct FireProjectileTag : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
}
