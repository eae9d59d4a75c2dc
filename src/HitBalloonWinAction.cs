/*
 * Hides its GameObject when the balloon group with the matching ID broadcasts a win.
 */
using UnityEngine;

public class HitBalloonWinAction : MonoBehaviour
{
    public int BalloonGroupID;

    void OnEnable()
    {
        Messenger.AddListener<int>(OnHitBalloonWin, SystemEventType.EN_HIT_BALLOON_WIN);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<int>(OnHitBalloonWin, SystemEventType.EN_HIT_BALLOON_WIN);
    }

    void OnHitBalloonWin(int nBalloonGroupID)
    {
        if (BalloonGroupID == nBalloonGroupID)
        {
            this.gameObject.SetActive(false);
        }
    }
}
