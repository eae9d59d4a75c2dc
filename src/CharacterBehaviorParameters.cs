/*
 * The tunable values of the hero's CharacterBehavior, set on the hero prefab. Speeds are world
 * units (pixels) per second, heights world units, times seconds. KillEnemyToHeight is how high the
 * hero bounces after stomping an enemy (HeroObject turns it into a vertical speed).
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterBehaviorParameters
{
    public float MovementSpeed = 300f;          // 行走速度
    public float JumpHeight = 260f;             // 跳跃高度
    public float KillEnemyToHeight = 150f;      // 踩怪后弹起高度
    public float PushSpeedRatio = 0.5f;         // 推箱子时的速度比例
    public Vector2 HurtForce = new Vector2(200f, 400f);    // 受伤击退速度
    public float HurtTime = 0.5f;               // 受伤硬直时间
    public float DeathForce = 600f;             // 死亡时弹起速度
    public float DeathTime = 1.5f;              // 死亡动画时间
}
