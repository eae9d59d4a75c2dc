/*
 * The buttons of the battle screen: move left, move right, jump, attack and change hero.
 */
public enum BattleButtonType
{
    Left = 0,
    Right,
    Jump,
    Attack,
    Change,
}
