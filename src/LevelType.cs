/*
 * The kind of a level in the level-select table (given there as a number): normal, boss, battle,
 * and the feeder kinds (plain, docking and matrix).
 */
public enum LevelType
{
    kNormal = 0,
    kBoss = 1,
    kBattle = 2,
    kFeeder = 3,
    kFeederDocking = 4,
    kFeederMartix = 5,
}
