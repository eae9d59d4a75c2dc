/*
 * Which battle buttons are shown, from none to all: all hidden, actions hidden, direction only,
 * direction and jump, unchanged, all shown.
 */
public enum ShowOrHideBattleUIType
{
    HideAll = 0,
    HideAction,
    Direction,
    DirectionAndJump,
    NoChange,
    ShowAll,
}
