/*
 * Counts each LifeTime down by the frame delta and enables IsDestroy once it reaches zero or
 * below.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;

[BurstCompile]
[WithAll(typeof(LifeTime))]
[WithPresent(typeof(IsDestroy))]
public partial struct LifeJob : IJobEntity
{
    public float delta;
    public Entity playerEntity;
    public EntityCommandBuffer.ParallelWriter eCB;

    void Execute(ref LifeTime lifeTime, EnabledRefRW<IsDestroy> isDestroy)
    {
        lifeTime.Value -= delta;
        if (lifeTime.Value <= 0)
        {
            isDestroy.ValueRW = true;
        }
    }
}
