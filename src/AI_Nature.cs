/*
 * The nature-object kinds of the nature table (the type column): spring, obstacle, bomb, trap,
 * tree, elastic rope bolt and time-limited platform. Any other type is a plain nature object.
 */
public enum AI_Nature
{
    NATURE_SPRING = 0,
    NATURE_OBSTACLE = 1,
    NATURE_BOMB = 2,
    NATURE_TRAP = 3,
    NATURE_TREE = 4,
    NATURE_ELASTIC = 5,
    NATURE_LIMITTIME = 6,
}
