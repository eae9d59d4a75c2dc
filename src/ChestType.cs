/*
 * The kind of a treasure chest: the normal chest of a level or the chest of the first boss. The
 * chest tables give it as a number (0 normal, 1 boss).
 */
public enum ChestType
{
    kNormal = 0,
    kBoss1 = 1,
}
