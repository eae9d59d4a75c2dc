/*
 * Names of the actor actions (the animator states of the prefabs).
 */
namespace GALNELOR
{
    /// <summary>
    /// Holds the action names that are passed to Actor.Play and Actor.CrossFade. Each value is the
    /// animator state name itself, so a prefab's Animator needs a state spelled exactly the same.
    /// If it has none, CrossFade never reports the action as finished, because Played requires the
    /// current state to match the name.
    /// </summary>
    public static class ActionHelper
    {
        public const string AirIdle = "AirIdle";
        public const string AirAttack = "AirAttack";
        public const string AirAttackStart = "AirAttackStart";
        public const string AirAttacking = "AirAttacking";
        public const string JumpAttack = "JumpAttack";
        public const string JumpEnd = "JumpEnd";
        public const string MoveAttack = "MoveAttack";
        public const string Flying = "Flying";
        public const string Dash1 = "Dash1";
        public const string Dizzy3 = "Dizzy3";
        public const string Hit = "Hit";
        public const string Die = "Die";
        public const string Out = "Out";
        public const string Into = "Into";
        public const string DoubleOut = "DoubleOut";
        public const string DoubleInto = "DoubleInto";
        public const string Taunt = "Taunt";
    }
}
