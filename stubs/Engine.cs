// A plain stand-in for Unity's engine: Unity.Burst, Unity.Collections, Unity.Jobs, UnityEngine.
namespace Unity.Burst
{
    public class BurstCompileAttribute : Attribute { public bool CompileSynchronously; }
}

namespace Unity.Collections
{
    public enum Allocator { Temp, TempJob }

    public class NativeList<T> : List<T>
    {
        public NativeList(Allocator allocator) { }
        /// <summary>
        /// Frees nothing, whereas Unity's NativeList releases its native memory.
        /// </summary>
        public void Dispose() { }
    }
}

namespace Unity.Jobs
{
    public struct JobHandle
    {
        public void Complete() { }
    }
}

namespace UnityEngine
{
    public class MonoBehaviour { }
}
