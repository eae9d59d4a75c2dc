/*
 * The state of an achievement: not reached, reached and waiting to be claimed, or claimed. Not
 * reached is 0, the state of an achievement nothing has been saved for. The achievement panel
 * sorts by this value, so claimable entries, which are below it, come first and claimed ones last.
 */
public enum AchievementGetType
{
    kCanGet = -1,
    kNoGet = 0,
    kAlreadyGet = 1,
}
