/*
 * The round a susliks skill goes through: pick a hole, drill out, use the skill, drill in.
 */
namespace GALNELOR
{
    public enum SusliksState
    {
        None,
        Start,
        Out,
        Skill,
        In,
        Taunt,
    }
}
