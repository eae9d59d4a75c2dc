/*
 * Broadcasts a show or hide request for the battle controls and, when buttons are listed, a guide
 * animation for them. The animation's finish is broadcast once the Hero-tagged collider leaves
 * this trigger.
 */
using UnityEngine;

public class ShowOrHideBattleUIBtn : MonoBehaviour
{
    public BattleButtonType[] battleTypes;

    public ShowOrHideBattleUIType Type = ShowOrHideBattleUIType.HideAction;

    public void Play()
    {
        Messenger.Broadcast(UIEventType.EN_UI_BATTLE_SHOW_OR_HIDE, Type);

        if (battleTypes.Length > 0)
        {
            Messenger.Broadcast(UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM, battleTypes);
        }        
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag != "Hero")
        {
            return;
        }

        // Uses the same check as Play, so the finish is sent only when battleTypes lists buttons.
        if (battleTypes.Length > 0)
        {
            Messenger.Broadcast(UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH);
        }
    }
}
