/*
 * The directions a hero fires in, the values of BehaviorState.FiringDirection.
 */
public static class PlayerFiringDirection
{
    public const int UP = 1;
    public const int RIGHTUP = 2;
    public const int MIDLLE = 3;
    public const int RIGHTDOWN = 4;
    public const int DOWN = 5;
}
