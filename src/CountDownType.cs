/*
 * The countdowns TimesMgr runs: the time until the next free key, and the play-time limit.
 */
public enum CountDownType
{
    kKey = 0,
    gameTime,
}
