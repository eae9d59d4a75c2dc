/*
 * The ids of the three hero trial levels (2001 to 2003), one for each hero type.
 */
public enum BattleLevelID
{
    LevelID_2001 = 2001,
    LevelID_2002 = 2002,
    LevelID_2003 = 2003,
}
