using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;

/// <summary>
/// Spawn timer state: an instance is made once elapsed time passes nextSpawnTime, then
/// nextSpawnTime moves spawnTime seconds ahead.
/// </summary>
[BurstCompile]
public struct Spawner : global::Unity.Entities.IComponentData, global::Unity.Entities.IQueryTypeParameter
{
    public global::Unity.Entities.Entity prefab;

    public global::Unity.Mathematics.float2 spawnPoint;

    public float nextSpawnTime;

    public float spawnTime;
}

[BurstCompile]
public struct SpawnInstance : global::Unity.Entities.IBufferElementData
{
    public global::Unity.Mathematics.float2 pos;

    public global::Unity.Entities.Entity instance;

    public global::Unity.Mathematics.float2 dir;

    public float life;

    public float size;
}
