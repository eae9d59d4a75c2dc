/*
 * Shows the win panel with the current score and stars once the hero's x passes this object's x,
 * at most once per enable.
 */
using UnityEngine;
using DG.Tweening;

public class VictoryPoint : MonoBehaviour {
    private bool hasShowedPanel = false;
    void OnEnable()
    {
        hasShowedPanel = false;
    }
	void Update ()
    {
        if (hasShowedPanel)
            return;

        CharacterBehavior pCharacter = ISingleton<GameDataManager>.Instance().Hero.Player;
        float fDis = transform.position.x - pCharacter.transform.position.x;
        // The value is negative once the hero is to the right of this point. The flag is set
        // before the panel call, so later frames return early.
        if (fDis < 0)
        {
            hasShowedPanel = true;
            ISingleton<ResultPanelMgr>.Instance().ShowWinPanel(ISingleton<GameDataManager>.Instance().GetScore(), ISingleton<GameDataManager>.Instance().GetStar(), ChestType.kNormal);
        }
    }
}
