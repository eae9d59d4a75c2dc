/*
 * The susliks boss sequences (see SequencerHelper).
 */
namespace GALNELOR
{
    public enum SequencerSusliksType
    {
        Out,
        In,
        WarriorAttack,
        Defence,
    }
}
