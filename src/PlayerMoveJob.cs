using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

[WithAll(typeof(PlayerTag))]
[CreateBefore(typeof(PlayerMoveSystwem))]
public partial struct PlayerMoveJob : IJobEntity
{
    /// <summary>
    /// Frame delta time for scaling player movement.
    /// </summary>
    public float dt;
}
