/*
 * Component data for player speed and 2D input, plus tags marking the player and firing entities.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;

[BurstCompile]
public struct PlayerMoveSpeed : IComponentData
{
    public float Value;
}

[BurstCompile]
public struct PlayerMoveInput : IComponentData
{
    public float2 Value;
}

[BurstCompile]
public struct PlayerTag : IComponentData
{
}

[BurstCompile]
public struct FireProjectileTag : IComponentData
{
}
