/*
 * The in-level tutorial hints. NewbieGuidePanelMgr keeps a flag for each in an array of twelve, so
 * the values stay below 12.
 */
public enum NewbieGuideType
{
    kMoveAndJump = 0,
    kAttackAndDestroy,
    kPushStone,
    kCannon,
    kGear,
    kAttack,
    kRope,
    kMagic,
    kChangeHero,
    kContinuousRope,
}
