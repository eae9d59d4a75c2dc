/*
 * The state of a day's login reward: not yet available, ready to take, or taken.
 */
public enum LoginRewardGetType
{
    kCanNotGet = 0,
    kCanGet,
    kGot,
}
