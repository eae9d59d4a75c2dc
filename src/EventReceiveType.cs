/*
 * What an EventReceiver in a level waits for before it sends its event: a switch (once, each time,
 * or bouncing back), the boss being killed or enabled, a move-distance check, the hero jumping,
 * the camera zoom finishing or a story animation finishing.
 */
public enum EventReceiveType
{
    SwitchSingle = 0,
    SwitchBounce,
    SwitchOnce,
    KillBoss,
    BossEnable,
    MoveFixDistanceCheck,
    HeroJump,
    CustomCameraZoomFinish,
    StoryAnimFinish,
}
