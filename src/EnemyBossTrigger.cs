/*
 * What happened to a boss, sent with its remaining lives in EN_ON_BOSS_TRIGGER: it appeared, was
 * born, was hit or died.
 */
public enum EnemyBossTrigger
{
    Appear = 0,
    Born,
    Hit,
    Dead,
}
