/*
 * Which side of a lever a platform hangs on. The code tests for kLeft and treats every other value
 * as the right side.
 */
public enum LeverPlatformType
{
    kLeft = 0,
    kRight,
}
