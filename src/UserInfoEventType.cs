/*
 * Ids of the events sent through Messenger when the player's diamonds, power or stars change.
 * Each id is a string equal to its own name.
 */
public class UserInfoEventType
{
    public const string EN_DIAMOND_CHANGE = "EN_DIAMOND_CHANGE";
    public const string EN_POWER_CHANGE = "EN_POWER_CHANGE";
    public const string EN_STAR_CHANGE = "EN_STAR_CHANGE";
}
