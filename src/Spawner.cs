/*
 * Spawner holds prefab, spawn point and timing for SpawnerSystem; SpawnInstance elements record
 * each spawned entity's position, direction, life and size.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;

[BurstCompile]
public struct Spawner : IComponentData
{
    public Entity prefab;

    public float2 spawnPoint;

    public float nextSpawnTime;

    public float spawnTime;
}

[BurstCompile]
public struct SpawnInstance : IBufferElementData
{
    public float2 pos;

    public Entity instance;

    public float2 dir;

    public float life;

    public float size;
}
