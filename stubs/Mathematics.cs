// A plain stand-in for Unity's engine (Unity.Mathematics, Unity.Transforms): only the members the game
// and its start call, computed for real.
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Mathematics
{
    public struct float2(float x, float y)
    {
        public float x = x, y = y;
    }

    public struct float3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;
        public static readonly float3 zero;

        public float3(float v) : this(v, v, v) { }

        public static float3 operator +(float3 a, float3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator -(float3 a, float3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float3 operator *(float3 a, float b) => new(a.x * b, a.y * b, a.z * b);
        public static float3 operator *(float a, float3 b) => b * a;
    }

    public struct quaternion(float3 v, float w)
    {
        internal float3 v = v;
        internal float w = w;
        public static readonly quaternion identity = new(float3.zero, 1);

        // Radians, turned about z, then x, then y.
        public static quaternion Euler(float3 xyz) =>
            Turn(new float3(0, 1, 0), xyz.y).Then(Turn(new float3(1, 0, 0), xyz.x)).Then(Turn(new float3(0, 0, 1), xyz.z));

        static quaternion Turn(float3 axis, float angle) => new(axis * MathF.Sin(angle / 2), MathF.Cos(angle / 2));

        quaternion Then(quaternion b) => new(b.v * w + v * b.w + math.cross(v, b.v), w * b.w - math.dot(v, b.v));

        internal float3 Rotate(float3 x)
        {
            var t = 2 * math.cross(v, x);
            return x + w * t + math.cross(v, t);
        }
    }

    /// <summary>
    /// Columns are float3 with no fourth row, where Unity's float4x4 has float4 columns; TRS stores
    /// the rotated, scaled axes and the translation.
    /// </summary>
    public struct float4x4
    {
        internal float3 c0, c1, c2, c3;

        public static float4x4 TRS(float3 translation, quaternion rotation, float3 scale) => new()
        {
            c0 = rotation.Rotate(new float3(scale.x, 0, 0)),
            c1 = rotation.Rotate(new float3(0, scale.y, 0)),
            c2 = rotation.Rotate(new float3(0, 0, scale.z)),
            c3 = translation
        };
    }

    public static class math
    {
        public static float atan2(float y, float x) => MathF.Atan2(y, x);
        internal static float dot(float3 a, float3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        internal static float length(float3 v) => MathF.Sqrt(dot(v, v));
        internal static float3 cross(float3 a, float3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        /// <summary>
        /// Only zero length gives zero here; Unity's also falls back for squared lengths below the
        /// smallest normal float, to a default it accepts as an argument.
        /// </summary>
        public static float3 normalizesafe(float3 v) => length(v) > 0 ? v * (1 / length(v)) : float3.zero;
    }
}

namespace Unity.Transforms
{
    public class TransformSystemGroup { }

    public struct LocalTransform : IComponentData
    {
        public float3 Position;
        public float Scale;
        public quaternion Rotation;

        public static LocalTransform FromPositionRotationScale(float3 position, quaternion rotation, float scale) =>
            new() { Position = position, Rotation = rotation, Scale = scale };

        public float3 Right() => Rotation.Rotate(new float3(1, 0, 0));
    }

    public struct LocalToWorld : IComponentData
    {
        public float4x4 Value;
        public float3 Position => Value.c3;
    }
}
