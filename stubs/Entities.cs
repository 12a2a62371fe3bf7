// A plain stand-in for Unity's engine (Unity.Entities): a world of entities and components, its systems
// updated in attribute order, command buffers, entity jobs run at once, and baking.
using System.Reflection;
using System.Runtime.CompilerServices;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;

namespace Unity.Entities;

public interface IComponentData { }
public interface IBufferElementData { }
public interface IEnableableComponent { }
public interface IJobEntity { }

public interface ISystem
{
    void OnCreate(ref SystemState state) { }
    void OnUpdate(ref SystemState state) { }
}

public readonly record struct Entity(int Index);
public readonly record struct TimeData(double ElapsedTime, float DeltaTime);
public struct Prefab : IComponentData { }
public enum EntityQueryOptions { IncludeSystems }
public enum TransformUsageFlags { Dynamic }
public class SimulationSystemGroup { }
public class LateSimulationSystemGroup { }

public class DisableAutoCreationAttribute : Attribute { }
/// <summary>
/// The type argument is dropped here, while in Unity it makes the marked system be created before
/// the named one.
/// </summary>
public class CreateBeforeAttribute : Attribute { public CreateBeforeAttribute(Type systemType) { } }
public class UpdateAfterAttribute(Type systemType) : Attribute { public Type SystemType = systemType; }
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
public class UpdateBeforeAttribute(Type systemType) : Attribute { public Type SystemType = systemType; }
public class UpdateInGroupAttribute(Type groupType) : Attribute { public Type GroupType = groupType; public bool OrderFirst, OrderLast; }
public class WithAllAttribute(params Type[] types) : Attribute { public Type[] Types = types; }
public class WithPresentAttribute(params Type[] types) : Attribute { public Type[] Types = types; }

// A component's value, boxed, and its enabled bit.
internal class Slot { public object Value; public bool Enabled = true; }

public struct RefRW<T> where T : struct
{
    internal Slot slot;
    public ref T ValueRW => ref Unsafe.Unbox<T>(slot.Value);
    public ref readonly T ValueRO => ref ValueRW;
}

public struct EnabledRefRW<T>
{
    internal Slot slot;
    public bool ValueRW { set => slot.Enabled = value; }
}

public class DynamicBuffer<T> : List<T>
{
    public int Length => Count;
}

public struct ComponentLookup<T>(EntityManager manager)
{
    public bool IsComponentEnabled(Entity entity) => manager.IsComponentEnabled<T>(entity);
}

public class EntityManager
{
    internal readonly Dictionary<Entity, Dictionary<Type, Slot>> entities = new();
    int lastIndex;

    public Entity CreateEntity()
    {
        var entity = new Entity(++lastIndex);
        entities[entity] = new();
        return entity;
    }

    public Entity Instantiate(Entity original)
    {
        var entity = CreateEntity();
        foreach (var (type, slot) in entities[original])
            if (type != typeof(Prefab))
                entities[entity][type] = new Slot { Value = RuntimeHelpers.GetObjectValue(slot.Value), Enabled = slot.Enabled };
        return entity;
    }

    public void DestroyEntity(Entity entity) => entities.Remove(entity);
    public Entity[] GetAllEntities(Allocator allocator) => entities.Keys.ToArray();
    public bool HasComponent<T>(Entity entity) => entities[entity].ContainsKey(typeof(T));
    public T GetComponentData<T>(Entity entity) => (T)entities[entity][typeof(T)].Value;
    public void SetComponentData<T>(Entity entity, T component) => entities[entity][typeof(T)].Value = component;
    public void AddComponentData<T>(Entity entity, T component) => entities[entity][component.GetType()] = new Slot { Value = component };
    public bool IsComponentEnabled<T>(Entity entity) => entities[entity][typeof(T)].Enabled;
    public void SetComponentEnabled<T>(Entity entity, bool value) => entities[entity][typeof(T)].Enabled = value;

    public DynamicBuffer<T> AddBuffer<T>(Entity entity)
    {
        var buffer = new DynamicBuffer<T>();
        AddComponentData(entity, buffer);
        return buffer;
    }

    // T behind ref T, RefRW<T> and EnabledRefRW<T>.
    internal static Type Key(Type type)
    {
        if (type.IsByRef) type = type.GetElementType();
        return type.IsGenericType && type.GetGenericTypeDefinition() != typeof(DynamicBuffer<>) ? type.GetGenericArguments()[0] : type;
    }

    // Prefabs are skipped; all must be enabled, present only there.
    internal List<Entity> Matching(IEnumerable<Type> all, IEnumerable<Type> present) =>
        entities.Where(e => !e.Value.ContainsKey(typeof(Prefab)) && present.All(e.Value.ContainsKey)
                            && all.All(type => e.Value.TryGetValue(type, out var slot) && slot.Enabled))
            .Select(e => e.Key).ToList();

    internal object Element(Entity entity, Type type)
    {
        var key = Key(type);
        var slot = entities[entity][key];
        if (type.IsByRef || key == type) return slot.Value;
        var wrapper = Activator.CreateInstance(type);
        type.GetField("slot", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wrapper, slot);
        return wrapper;
    }
}

public class SystemState
{
    internal World World;
    public EntityManager EntityManager => World.EntityManager;
    public JobHandle Dependency { get; set; }
    public ComponentLookup<T> GetComponentLookup<T>() => new(EntityManager);
}

public class World
{
    public EntityManager EntityManager { get; } = new();
    internal TimeData Time;
    readonly SystemState state = new();
    readonly List<ISystem> systems = new();
    readonly Entity physicsWorld;

    World()
    {
        state.World = this;
        physicsWorld = EntityManager.CreateEntity();
        EntityManager.AddComponentData(physicsWorld, new PhysicsWorldSingleton());
    }

    public static World CreateDefault(Assembly game)
    {
        var world = new World();
        foreach (var type in game.GetTypes())
            if (type.IsValueType && typeof(ISystem).IsAssignableFrom(type) && !type.IsDefined(typeof(DisableAutoCreationAttribute)))
                world.Add(type);
        return world;
    }

    public void CreateSystem<T>() where T : ISystem => Add(typeof(T));

    void Add(Type type)
    {
        var system = (ISystem)Activator.CreateInstance(type);
        var current = SystemAPI.state = state;
        system.OnCreate(ref current);
        var left = systems.Append(system).OrderBy(s => Bucket(s.GetType())).ToList();
        systems.Clear();
        while (left.Count > 0)
        {
            var next = left.First(s => !left.Any(o => Before(o.GetType(), s.GetType())));
            systems.Add(next);
            left.Remove(next);
        }
    }

    // Simulation's OrderFirst, plain, OrderLast systems, then LateSimulationSystemGroup's.
    static int Bucket(Type system)
    {
        var group = system.GetCustomAttribute<UpdateInGroupAttribute>();
        return (group?.GroupType == typeof(LateSimulationSystemGroup) ? 3 : 0) + (group?.OrderFirst == true ? 0 : group?.OrderLast == true ? 2 : 1);
    }

    static bool Before(Type first, Type second) => Bucket(first) == Bucket(second)
        && (first.GetCustomAttributes<UpdateBeforeAttribute>().Any(a => a.SystemType == second)
            || second.GetCustomAttributes<UpdateAfterAttribute>().Any(a => a.SystemType == first));

    /// <summary>
    /// Takes the frame's delta as an argument and sums it into elapsed time; Unity's World.Update
    /// takes none and reads time from its own time system.
    /// </summary>
    public void Update(float deltaTime)
    {
        Time = new TimeData(Time.ElapsedTime + deltaTime, deltaTime);
        EntityManager.SetComponentData(physicsWorld, new PhysicsWorldSingleton(EntityManager));
        foreach (var system in systems)
        {
            var current = SystemAPI.state = state;
            system.OnUpdate(ref current);
        }
    }
}

public class SystemQuery<T>(Func<Entity, T> element, params Type[] types)
{
    readonly List<Type> all = types.Select(EntityManager.Key).ToList();

    public SystemQuery<T> WithAll<TComponent>()
    {
        all.Add(typeof(TComponent));
        return this;
    }

    /// <summary>
    /// The option is ignored; in Unity IncludeSystems lets a query also match the entities that
    /// stand for systems.
    /// </summary>
    public SystemQuery<T> WithOptions(EntityQueryOptions options) => this;
    public SystemQuery<T> Build() => this;
    List<Entity> Matching() => SystemAPI.state.EntityManager.Matching(all, []);
    public Entity GetSingletonEntity() => Matching().Single();
    public List<T>.Enumerator GetEnumerator() => Matching().Select(element).ToList().GetEnumerator();
}

public static class SystemAPI
{
    [ThreadStatic] internal static SystemState state;

    public static TimeData Time => state.World.Time;
    static T Element<T>(Entity entity) => (T)state.EntityManager.Element(entity, typeof(T));
    public static SystemQuery<(T1, T2)> Query<T1, T2>() => new(e => (Element<T1>(e), Element<T2>(e)), typeof(T1), typeof(T2));
    public static SystemQuery<(T1, T2, T3)> Query<T1, T2, T3>() =>
        new(e => (Element<T1>(e), Element<T2>(e), Element<T3>(e)), typeof(T1), typeof(T2), typeof(T3));
    public static SystemQuery<(T1, T2, Entity)> WithEntityAccess<T1, T2>(this SystemQuery<(T1, T2)> query) =>
        new(e => (Element<T1>(e), Element<T2>(e), e), typeof(T1), typeof(T2));
    public static SystemQuery<Entity> QueryBuilder() => new(e => e);
    public static Entity GetSingletonEntity<T>() => QueryBuilder().WithAll<T>().GetSingletonEntity();
    public static T GetSingleton<T>() => state.EntityManager.GetComponentData<T>(GetSingletonEntity<T>());
}

public static class JobEntityExtensions
{
    /// <summary>
    /// Runs Execute on each matching entity at once, on this thread, and returns dependsOn
    /// unchanged, whereas Unity only schedules the job and returns a new handle to wait on.
    /// </summary>
    public static JobHandle Schedule<T>(this T job, JobHandle dependsOn) where T : struct, IJobEntity
    {
        var manager = SystemAPI.state.EntityManager;
        var execute = typeof(T).GetMethod("Execute", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        var parameters = execute.GetParameters().Select(p => p.ParameterType).ToArray();
        var present = parameters.Where(p => p.IsGenericType && p.GetGenericTypeDefinition() == typeof(EnabledRefRW<>));
        var all = parameters.Except(present).Select(EntityManager.Key).Concat(typeof(T).GetCustomAttributes<WithAllAttribute>().SelectMany(a => a.Types));
        object boxedJob = job;
        foreach (var entity in manager.Matching(all.ToArray(), present.Select(EntityManager.Key).Concat(typeof(T).GetCustomAttributes<WithPresentAttribute>().SelectMany(a => a.Types)).ToArray()))
        {
            var arguments = parameters.Select(p => manager.Element(entity, p)).ToArray();
            execute.Invoke(boxedJob, arguments);
            for (int i = 0; i < parameters.Length; i++)
                if (parameters[i].IsByRef) manager.entities[entity][EntityManager.Key(parameters[i])].Value = arguments[i];
        }
        return dependsOn;
    }

    /// <summary>
    /// Runs serially through Schedule; Unity splits the work across worker threads.
    /// </summary>
    public static JobHandle ScheduleParallel<T>(this T job, JobHandle dependsOn) where T : struct, IJobEntity => job.Schedule(dependsOn);
}

public class EntityCommandBuffer
{
    readonly List<Action<EntityManager>> commands = new();
    readonly Dictionary<Entity, Entity> made = new();

    public EntityCommandBuffer(Allocator allocator) { }
    /// <summary>
    /// Empty here; Unity's ParallelWriter records the same commands with a sort key from several
    /// threads.
    /// </summary>
    public struct ParallelWriter { }

    Entity Real(Entity entity) => made.GetValueOrDefault(entity, entity);

    public Entity Instantiate(Entity prefab)
    {
        var deferred = new Entity(-commands.Count - 1);
        commands.Add(manager => made[deferred] = manager.Instantiate(Real(prefab)));
        return deferred;
    }

    public void SetComponent<T>(Entity entity, T component) => commands.Add(manager => manager.SetComponentData(Real(entity), component));
    public void AddComponent<T>(Entity entity, T component = default) => commands.Add(manager => manager.AddComponentData(Real(entity), component));
    public void DestroyEntity(Entity entity) => commands.Add(manager => manager.DestroyEntity(Real(entity)));

    // Deferred entities in the element become the ones made at playback.
    public void AppendToBuffer<T>(Entity entity, T element) => commands.Add(manager =>
    {
        object boxed = element;
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(Entity)))
            field.SetValue(boxed, Real((Entity)field.GetValue(boxed)));
        manager.GetComponentData<DynamicBuffer<T>>(Real(entity)).Add((T)boxed);
    });
    public void Playback(EntityManager manager) => commands.ForEach(command => command(manager));
    public void Dispose() { }
}

public abstract class Baker<TAuthoring> where TAuthoring : MonoBehaviour
{
    internal EntityManager manager;
    internal Entity entity;

    public abstract void Bake(TAuthoring authoring);

    /// <summary>
    /// The flags are ignored and an identity LocalTransform and LocalToWorld are always added,
    /// while in Unity the flags decide which transform components baking adds.
    /// </summary>
    public Entity GetEntity(TransformUsageFlags flags)
    {
        manager.AddComponentData(entity, LocalTransform.FromPositionRotationScale(float3.zero, quaternion.identity, 1));
        manager.AddComponentData(entity, new LocalToWorld { Value = float4x4.TRS(float3.zero, quaternion.identity, new float3(1)) });
        return entity;
    }

    public void AddComponent<T>(Entity entity, T component) => manager.AddComponentData(entity, component);
}

// Runs an authoring object's baker, as the host does for a scene.
public static class Baking
{
    public static Entity Bake<TAuthoring>(EntityManager manager, TAuthoring authoring) where TAuthoring : MonoBehaviour
    {
        var type = typeof(TAuthoring).GetNestedTypes(BindingFlags.NonPublic).First(t => t.IsSubclassOf(typeof(Baker<TAuthoring>)));
        var baker = (Baker<TAuthoring>)Activator.CreateInstance(type, true);
        (baker.manager, baker.entity) = (manager, manager.CreateEntity());
        baker.Bake(authoring);
        return baker.entity;
    }
}
