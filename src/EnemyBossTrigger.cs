/*
 * What happened to a boss, sent with its remaining lives in EN_ON_BOSS_TRIGGER: it appeared, was
 * hit or died. Born is the same value as Appear (the bosses send Born when they appear; the battle
 * HUD shows the boss bar on Appear).
 */
public enum EnemyBossTrigger
{
    Appear = 0,
    Born = Appear,
    Hit,
    Dead,
}
