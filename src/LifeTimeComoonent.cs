/*
 * Component data for remaining lifetime values, and the enableable IsDestroy flag LifeJob switches
 * on.
 */
using Unity.Burst;
using Unity.Entities;

[BurstCompile]
public struct LifeTime : IComponentData
{
    public float Value;
}

[BurstCompile]
public struct ProjectilelifeTime : IComponentData
{
    public float Value;
}

[BurstCompile]
public struct IsDestroy : IComponentData, IEnableableComponent
{
}
