/*
 * Plays the story animation StoryAnimPanelMgr was asked for (animStoryAnim[(int)type]; the others
 * are hidden). When it has played out the panel broadcasts EN_UI_STORYANIM_FINISH, which the
 * level's StoryAnimFinish event receivers wait for, and closes.
 */
using UnityEngine;
using System.Collections;

public class StoryAnimPanel : BaseWindow
{
    public Animation[] animStoryAnim;

    void OnEnable()
    {
        Animation anim = null;
        for (int i = 0; i < animStoryAnim.Length; i++)
        {
            bool bShow = i == (int)ISingleton<StoryAnimPanelMgr>.Instance().eStoryAnimType;
            animStoryAnim[i].gameObject.SetActive(bShow);
            if (bShow)
            {
                anim = animStoryAnim[i];
            }
        }
        if (anim != null)
        {
            anim.Play();
        }
        StartCoroutine(WaitStoryAnimEnd(anim));
    }

    private IEnumerator WaitStoryAnimEnd(Animation anim)
    {
        do
        {
            yield return null;
        }
        while (anim != null && anim.isPlaying);

        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_STORYANIM_PANEL);
        Messenger.Broadcast(UIEventType.EN_UI_STORYANIM_FINISH);
    }
}
