/*
 * The hero sequences (see SequencerHelper).
 */
namespace GALNELOR
{
    public enum SequencerHeroType
    {
        Attack,
        AirAttack,
        MoveAttack,
    }
}
