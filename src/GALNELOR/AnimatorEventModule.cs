/*
 * Messenger keys of the animation events.
 */
namespace GALNELOR
{
    public static class AnimatorEventModule
    {
        /// <summary>
        /// (attacker, target, OperationStateCode) when an attack lands.
        /// </summary>
        public const string OnCharacterAttackResponse = "OnCharacterAttackResponse";

        /// <summary>
        /// A show animation has ended.
        /// </summary>
        public const string OnShowAnimEnd = "OnShowAnimEnd";
    }
}
