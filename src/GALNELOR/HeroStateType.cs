/*
 * The attack a hero starts: 1 normal attack, 2 air attack, 3 moving attack.
 */
namespace GALNELOR
{
    public enum HeroStateType
    {
        Attack = 1,
        AirAttack = 2,
        MovingAttack = 3,
    }
}
