/*
 * Each update, spawns a prefab copy from every Spawner whose time has come and records it in that
 * spawner's SpawnInstance buffer, then walks the buffer to destroy entries whose IsDestroy is
 * enabled or whose life is zero or below, and rewrites the rest. All structural changes go through
 * one command buffer played back after the query loop, so entities created this frame only appear
 * in the buffer on the next update.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Physics.Systems;
using Unity.Transforms;

[BurstCompile]
[UpdateInGroup(typeof(SimulationSystemGroup))]
[UpdateBefore(typeof(BuildPhysicsWorld))]
public partial struct SpawnerSystem : ISystem
{
    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        double time = SystemAPI.Time.ElapsedTime;

        // Used to read each tracked instance's IsDestroy enabled state.
        var isDestroyed = state.GetComponentLookup<IsDestroy>();
        // One command buffer for all spawners, played back after the query loop.
        EntityCommandBuffer ecb = new(Allocator.TempJob);
        foreach ((var spawner, var instances, var entity) in SystemAPI.Query<RefRW<Spawner>, DynamicBuffer<SpawnInstance>>().WithEntityAccess())
        {
            // Strictly greater, and at most one spawn per spawner per update even if several
            // intervals have passed.
            if (time > spawner.ValueRO.nextSpawnTime)
            {
                var instance = ecb.Instantiate(spawner.ValueRO.prefab);
                // Copies the prefab's current LocalToWorld onto the new instance.
                LocalToWorld prefabLTW = state.EntityManager.GetComponentData<LocalToWorld>(spawner.ValueRO.prefab);
                ecb.SetComponent(instance, prefabLTW);
                // The direction, life and size below are fixed values for every spawn.
                ecb.AppendToBuffer(entity, new SpawnInstance
                {
                    pos = spawner.ValueRO.spawnPoint,
                    instance = instance,
                    dir = new float2(0, -1),
                    life = 10,
                    size = 0.5f
                });

                // 다음 스폰시간 넘기기
                spawner.ValueRW.nextSpawnTime = (float)(time + spawner.ValueRO.spawnTime);
            }

            for (int i = 0; i < instances.Length; i++)
            {
                Entity instance = instances[i].instance;
                if(isDestroyed.IsComponentEnabled(instance) == true)
                {
                    // Removing shifts later elements down; the decrement rechecks index i, so in
                    // [A,B,C] removing A next checks B.
                    instances.RemoveAt(i);
                    ecb.DestroyEntity(instance);
                    i--;
                }   
                else if (instances[i].life <= 0)
                {
                    instances.RemoveAt(i);
                    ecb.DestroyEntity(instance);
                    i--;
                }
                else
                {
                    // Places the instance at the stored position with identity rotation and unit
                    // scale, and copies the stored life into LifeTime.
                    ecb.SetComponent(instance, new LocalToWorld { Value = float4x4.TRS(new float3(instances[i].pos.x, instances[i].pos.y, 0), quaternion.identity, new float3(1)) });
                    ecb.SetComponent<LifeTime>(instance, new LifeTime { Value = instances[i].life });
                }

            }
        }
        // Applies instantiations, component writes, buffer appends and destructions, then frees
        // the TempJob allocation.
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
