/*
 * Drives the game's systems through world.Update with chosen deltas on hand-made entities, then
 * checks positions, facings, spawned instances, hits and lifetimes against numbers worked out from
 * the inputs. xUnit builds a new GameTests for each test, so every test starts with its own world
 * and a single player at the origin, whose removal makes the next update throw.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Physics;
using Unity.Transforms;
using Xunit;

// Through the default world, as the start creates it, with the player that EnemyMoveSystem needs.
public class GameTests
{
    readonly World world = World.CreateDefault(typeof(PlayerTag).Assembly);
    readonly Entity player;
    EntityManager em => world.EntityManager;

    public GameTests() => player = Make(new PlayerTag(), At(0, 0));

    Entity Make(params object[] components)
    {
        var entity = em.CreateEntity();
        foreach (var component in components) em.AddComponentData(entity, component);
        return entity;
    }

    /// <summary>
    /// Places at (x, y, 0) turned zAngle radians about z, so Right() is (cos zAngle, sin zAngle,
    /// 0).
    /// </summary>
    static LocalTransform At(float x, float y, float zAngle = 0) =>
        LocalTransform.FromPositionRotationScale(new float3(x, y, 0), quaternion.Euler(new float3(0, 0, zAngle)), 1);

    static void Near(float x, float y, float3 actual)
    {
        Assert.Equal(x, actual.x, 4);
        Assert.Equal(y, actual.y, 4);
    }

    LocalTransform Transform(Entity entity) => em.GetComponentData<LocalTransform>(entity);
    Entity[] All<T>() => em.GetAllEntities(Allocator.Temp).Where(e => em.HasComponent<T>(e) && !em.HasComponent<Prefab>(e)).ToArray();

    [Fact]
    public void PlayerMovesByInputTimesSpeedTimesDeltaTime()
    {
        // Input (1, -0.5) times speed 4 times 0.5 s gives (2, -1).
        em.AddComponentData(player, new PlayerMoveInput { Value = new float2(1, -0.5f) });
        em.AddComponentData(player, new PlayerMoveSpeed { Value = 4 });
        world.Update(0.5f);
        Near(2, -1, Transform(player).Position);
    }

    [Fact]
    public void EnemiesFaceAndStepTowardThePlayerButOneOnItStays()
    {
        var enemy = Make(new EnemyTag(), At(3, 4));
        var onPlayer = Make(new EnemyTag(), At(0, 0));
        // The enemy 5 away at (3, 4) steps 0.5 toward the origin, to (2.7, 3.6), with its right
        // along (-0.6, -0.8); the one on the player has no direction and stays.
        world.Update(0.5f);
        Near(2.7f, 3.6f, Transform(enemy).Position);
        Near(-0.6f, -0.8f, Transform(enemy).Right());
        Near(0, 0, Transform(onPlayer).Position);
        em.DestroyEntity(player);
        Assert.Throws<InvalidOperationException>(() => world.Update(0.1f));
    }

    [Fact]
    public void EnemyBakerGivesEnemyTagAndTransform()
    {
        var enemy = Baking.Bake(em, new EnemyAuth());
        Assert.True(em.HasComponent<EnemyTag>(enemy) && em.HasComponent<LocalTransform>(enemy));
    }

    [Fact]
    public void SpawnerMakesOneInstanceAFrameAndDestroysSpentOnes()
    {
        // The prefab's LifeTime is 0, so the 10 checked later is set by the spawner.
        var prefab = Make(new Prefab(), new IsDestroy(), new LifeTime(), new LocalToWorld());
        em.SetComponentEnabled<IsDestroy>(prefab, false);
        var spawner = Make(new Spawner { prefab = prefab, spawnPoint = new float2(2, 3), spawnTime = 1 });
        var instances = em.AddBuffer<SpawnInstance>(spawner);
        // Elapsed 0.5 s gives one instance and a next spawn at 0.5 + 1 = 1.5.
        world.Update(0.5f);
        var first = Assert.Single(instances).instance;
        Assert.Equal(1.5f, em.GetComponentData<Spawner>(spawner).nextSpawnTime);
        world.Update(0.1f);
        Near(2, 3, em.GetComponentData<LocalToWorld>(first).Position);
        Assert.Equal(10, em.GetComponentData<LifeTime>(first).Value);

        // By elapsed 1.7 the marked instance is gone and a second one is the only live IsDestroy
        // entity.
        em.SetComponentEnabled<IsDestroy>(first, true);
        world.Update(1.1f);
        Assert.NotEqual(first, Assert.Single(All<IsDestroy>()));
        // Zeroing the remaining entry's life makes the spawner drop it and destroy its entity.
        instances[0] = instances[0] with { life = 0 };
        world.Update(0.1f);
        Assert.Empty(instances);
        Assert.Empty(All<IsDestroy>());
    }

    [Fact]
    public void OnlyShootersWithTheTagFireAProjectileAtTheirPose()
    {
        var projectile = Make(new Prefab(), new ProjectileTag(), new ProjectileSize(), new ProjectileMoveSpeed(), At(0, -100));
        // Only this shooter has FireProjectileTag; its shot takes its pose, facing 1 radian, and
        // lives the 3 s of its ProjectilelifeTime.
        Make(new FireProjectileTag(), new ProjectilePrefab { Value = projectile }, At(1, 2, 1), new ProjectilelifeTime { Value = 3 });
        Make(new ProjectilePrefab { Value = projectile }, At(5, 5), new ProjectilelifeTime { Value = 3 });
        world.Update(0.1f);
        var shot = Assert.Single(All<ProjectileTag>());
        Near(1, 2, Transform(shot).Position);
        Near(MathF.Cos(1), MathF.Sin(1), Transform(shot).Right());
        Assert.Equal((0.2f, 3f), (Transform(shot).Scale, em.GetComponentData<LifeTime>(shot).Value));
    }

    [Fact]
    public void ProjectileTravelsAlongItsRight()
    {
        // Turned pi/2, its right is (0, 1), so speed 10 for 0.1 s moves it from (1, 0) to (1, 1).
        var projectile = Make(new ProjectileTag(), new ProjectileSize(), new ProjectileMoveSpeed { Value = 10 }, At(1, 0, MathF.PI / 2));
        world.Update(0.1f);
        Near(1, 1, Transform(projectile).Position);
    }

    [Fact]
    public void ProjectileMarksOnlyEnemyLayerBodiesItTouches()
    {
        // Both spheres reach to x = 0.5, so the unmoving projectile at 0.6 lies inside both, yet
        // only the Enemy-layer body is marked.
        var enemy = Make(At(1, 0), new PhysicsSphereCollider { Radius = 0.5f, BelongsTo = (uint)CollisionLayer.Enemy });
        var wall = Make(At(1, 0), new PhysicsSphereCollider { Radius = 0.5f, BelongsTo = (uint)CollisionLayer.Default });
        Make(new ProjectileTag(), new ProjectileSize { Size = 0.2f }, new ProjectileMoveSpeed(), At(0.6f, 0));
        world.Update(0.1f);
        Assert.True(em.HasComponent<IsDestroying>(enemy));
        Assert.False(em.HasComponent<IsDestroying>(wall));
    }

    [Fact]
    public void LifeTimesRunDownOnlyOnceTheSystemIsAdded()
    {
        var shot = Make(new LifeTime { Value = 0.3f }, new IsDestroy());
        em.SetComponentEnabled<IsDestroy>(shot, false);
        // This update runs before the system exists, so the life stays 0.3.
        world.Update(0.2f);
        world.CreateSystem<LifeTimeManageSystem>();
        // 0.3 - 0.2 leaves 0.1, so IsDestroy stays off; the next 0.2 takes it below zero and
        // switches it on.
        world.Update(0.2f);
        Assert.Equal(0.1f, em.GetComponentData<LifeTime>(shot).Value, 4);
        Assert.False(em.IsComponentEnabled<IsDestroy>(shot));
        world.Update(0.2f);
        Assert.True(em.IsComponentEnabled<IsDestroy>(shot));
    }
}
