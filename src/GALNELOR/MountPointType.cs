/*
 * The mount points under an object's "Point" child. Types 1 to 5 turn with the object when it flips.
 */
namespace GALNELOR
{
    public enum MountPointType
    {
        None = 0,
        Head = 1,
        Center = 2,
        Positive = 3,
        Opposite = 4,
        EffectPoint = 5,
        NoFlip = 6,
    }
}
