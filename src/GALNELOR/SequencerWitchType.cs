/*
 * The witch boss sequences (see SequencerHelper).
 */
namespace GALNELOR
{
    public enum SequencerWitchType
    {
        Born,
        Fly,
        InkAttack,
        Attack,
        FountainAttack,
        LaserAttack,
        Hit,
        Dead,
    }
}
