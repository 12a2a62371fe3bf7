/*
 * Moves each PlayerTag entity in the XY plane by its input times speed and frame time.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

[WithAll(typeof(PlayerTag))]
[CreateBefore(typeof(PlayerMoveSystwem))]
public partial struct PlayerMoveJob : IJobEntity
{
    public float dt;

    void Execute(ref LocalTransform transform, in PlayerMoveInput input, in PlayerMoveSpeed speed)
    {
        // For example, input (1,0), speed 4, dt 0.5 moves +2 along x.
        transform.Position += new float3(input.Value.x, input.Value.y, 0) * (speed.Value * dt);
    }
}
