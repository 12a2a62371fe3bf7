/*
 * Holds the per-projectile speed ProjectileMoveSystem reads each frame.
 */
using Unity.Burst;
using Unity.Entities;

[BurstCompile]
public struct ProjectileMoveSpeed : IComponentData
{
    public float Value;
}
