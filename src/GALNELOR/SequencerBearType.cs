/*
 * The bear boss sequences (see SequencerHelper).
 */
namespace GALNELOR
{
    public enum SequencerBearType
    {
        Born,
        Move,
        Slowdown,
        Attack1,
        Attack2,
        Hit,
        Vertigo,
        Dead,
    }
}
