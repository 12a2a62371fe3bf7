// Plays the part a Unity scene and host would: builds the scene's entities in the stand-in's default
// world, ticks frames and prints what the game's systems did once a simulated second.
using System.Globalization;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Physics;
using Unity.Transforms;

// Reads a frame count and a fixed player input from the arguments, bakes an enemy prefab and hands
// it to a spawner, builds a projectile prefab and a player that carries it, then steps the world
// in 1/60 s frames. The printed counts come from scanning every entity at report time.
const float FrameTime = 1 / 60f, PlayerSpeed = 3, SpawnInterval = 2, EnemyLifeTime = 10, EnemyRadius = 0.5f;
const float ProjectileSpeed = 8, ProjectileSizeValue = 0.3f, ProjectileLifeTime = 2;
var spawnPoint = new float2(0, 6);
var farFromPlay = new float3(0, -1000, 0);
var facingUp = quaternion.Euler(new float3(0, 0, MathF.PI / 2));

// Makes float.Parse read a dot as the decimal point in the arguments, and makes the F2 output use
// one, whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
float Argument(int index, float fallback) => args.Length > index ? float.Parse(args[index]) : fallback;
// The default of 600 frames prints ten seconds; the cast truncates, so 90.7 runs 90 frames.
var frames = (int)Argument(0, 600);
var input = new float2(Argument(1, 0), Argument(2, 0));

var world = World.CreateDefault(typeof(PlayerTag).Assembly);
// The default world does not run lifetimes until this system is added, as the lifetime test shows.
world.CreateSystem<LifeTimeManageSystem>();
var em = world.EntityManager;

// IsDestroy is switched off so that prefabs, and the copies that take over its enabled bit, start
// alive.
Entity Add(Entity entity, params object[] components)
{
    foreach (var component in components) em.AddComponentData(entity, component);
    if (em.HasComponent<IsDestroy>(entity)) em.SetComponentEnabled<IsDestroy>(entity, false);
    return entity;
}

var enemyPrefab = Add(Baking.Bake(em, new EnemyAuth()), new Prefab(), new IsDestroy(), new LifeTime { Value = EnemyLifeTime },
    new PhysicsSphereCollider { Radius = EnemyRadius, BelongsTo = (uint)CollisionLayer.Enemy },
    LocalTransform.FromPositionRotationScale(new float3(spawnPoint.x, spawnPoint.y, 0), quaternion.identity, 1));
em.AddBuffer<SpawnInstance>(Add(em.CreateEntity(), new Spawner { prefab = enemyPrefab, spawnPoint = spawnPoint, spawnTime = SpawnInterval }));
var projectilePrefab = Add(em.CreateEntity(), new Prefab(), new ProjectileTag(), new ProjectileSize { Size = ProjectileSizeValue },
    new ProjectileMoveSpeed { Value = ProjectileSpeed }, new IsDestroy(), LocalTransform.FromPositionRotationScale(farFromPlay, quaternion.identity, 1));
// A z turn of pi/2 takes the right axis (1, 0, 0) to (0, 1, 0), so the player and the shots it
// fires face up.
var player = Add(em.CreateEntity(), new PlayerTag(), LocalTransform.FromPositionRotationScale(float3.zero, facingUp, 1),
    new PlayerMoveSpeed { Value = PlayerSpeed }, new PlayerMoveInput { Value = input }, new FireProjectileTag(),
    new ProjectilePrefab { Value = projectilePrefab }, new ProjectilelifeTime { Value = ProjectileLifeTime });

int Count<T>(Func<Entity, bool> also) =>
    em.GetAllEntities(Allocator.Temp).Count(e => em.HasComponent<T>(e) && !em.HasComponent<Prefab>(e) && also(e));

for (var frame = 1; frame <= frames; frame++)
{
    world.Update(FrameTime);
    // Reports every 60th frame, which is one simulated second.
    if (frame % 60 != 0) continue;
    var position = em.GetComponentData<LocalTransform>(player).Position;
    Console.WriteLine($"t={frame / 60,3}s player=({position.x:F2}, {position.y:F2}) " +
        $"enemies={Count<EnemyTag>(e => true)} hit={Count<EnemyTag>(em.HasComponent<IsDestroying>)} " +
        $"projectiles={Count<ProjectileTag>(e => true)} expired={Count<ProjectileTag>(em.IsComponentEnabled<IsDestroy>)}");
}
