/*
 * The kind of an instance level, read as a number from the instance table; kNone is a normal
 * level.
 */
public enum InstanceType
{
    kNone = 0,
}
