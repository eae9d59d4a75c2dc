/*
 * The tunable values of a raycast physics controller (the hero's PhysicsController and the
 * enemies' EnemyPhysicsController), set on the prefab. Units are the game's world units (pixels)
 * per second: Gravity is added to the vertical speed every second, so a jump of height h needs a
 * starting speed of sqrt(2 * h * |Gravity|). MaximumSlopeAngle is the steepest surface, in
 * degrees from the horizontal, that still counts as floor; MaxFallSpeed caps the falling speed.
 */
using System;

[Serializable]
public class PhysicsControllerParameters
{
    public float Gravity = -2400f;              // 重力
    public float MaximumSlopeAngle = 50f;       // 最大可行走坡度
    public float MaxFallSpeed = 1600f;          // 最大下落速度
}
