/*
 * The phases of the witch boss skill.
 */
namespace GALNELOR
{
    public enum WitchSkillState
    {
        None,
        Born,
        Move,
        Ink,
        StartAttack,
        Attack,
        Fountain,
        Laser,
    }
}
