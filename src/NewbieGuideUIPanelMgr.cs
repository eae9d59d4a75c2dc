/*
 * Picks which newbie-guide step to show from the player's level progress and per-step show flags
 * in UserInfoMgr, stores it in Index and opens the guide panel through UIWindowManager. If the
 * panel is already open, it re-broadcasts the current Index instead of choosing again. Steps
 * chosen through a show flag clear that flag, so each of them is picked at most once.
 */
using UnityEngine;
using DGame;

//新手指引面板管理器
public class NewbieGuideUIPanelMgr : ISingleton<NewbieGuideUIPanelMgr>
{
    /// <summary>
    /// Step picked by the last ShowNewbieGuideUIPanel call; -1 means no step, and it is also the
    /// value sent with the NEXT event while the panel is open.
    /// </summary>
    public int Index = 0;

    public NewbieGuideUIPanelMgr()
    {
    }

    public void ShowNewbieGuideUIPanel()
    {
        UserInfoMgr userInfoMgr = ISingleton<UserInfoMgr>.Instance();
        if (!userInfoMgr.NeedShowNewbieGuideUI)
        {
            return;
        }
        UIWindowManager UIWindowMgr = ISingleton<UIWindowManager>.Instance();
        // An open panel only gets the stored Index again: no new step is chosen and Power is not
        // topped up.
        if (UIWindowMgr.IsActiveWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL))
        {
            Messenger.Broadcast<int>(UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, Index);
            return;
        }

        // Zero or negative Power is reset to 3 before the guide runs.
        if (userInfoMgr.Power <= 0)
        {
            userInfoMgr.Power = 3;
        }

        // Branches are tested in order and the first match wins. Flag branches clear their flag,
        // while the hero-array branches clear nothing and match again on every call while the hero
        // check holds. For example, with level 1 passed and GetUsingHeroArray()[1] == 1001, Index
        // becomes 2 whatever step flag 2 says.
        if (!userInfoMgr.GetLevelPassed(1) && userInfoMgr.GetNewbieGuideUIStepNeedShow(0))
        {
            userInfoMgr.SetNewbieGuideUIStepNeedShow(0, false);
            Index = 0;
        }
        else if (userInfoMgr.GetLevelPassed(1) && userInfoMgr.GetUsingHeroArray()[1] == 1001)
        {
            Index = 2;
        }
        else if (userInfoMgr.GetLevelPassed(1) && !userInfoMgr.GetLevelPassed(2) && userInfoMgr.GetNewbieGuideUIStepNeedShow(2))
        {
            userInfoMgr.SetNewbieGuideUIStepNeedShow(2, false);
            Index = 7;
        }
        else if (userInfoMgr.GetLevelPassed(1) && userInfoMgr.GetLevelPassed(2) && userInfoMgr.GetUsingHeroArray()[2] == 1001)
        {
            Index = 8;
        }
        else if (userInfoMgr.GetLevelPassed(1) && userInfoMgr.GetLevelPassed(2) && !userInfoMgr.GetLevelPassed(3) && userInfoMgr.GetNewbieGuideUIStepNeedShow(4))
        {
            userInfoMgr.SetNewbieGuideUIStepNeedShow(4, false);
            Index = 13;
        }
        else if (userInfoMgr.GetLevelPassed(1) && userInfoMgr.GetLevelPassed(2) && userInfoMgr.GetLevelPassed(3) && !userInfoMgr.GetLevelPassed(4) && userInfoMgr.GetNewbieGuideUIStepNeedShow(5))
        {
            userInfoMgr.SetNewbieGuideUIStepNeedShow(5, false);
            Index = 14;
        }
        else if (userInfoMgr.GetLevelPassed(1) && userInfoMgr.GetLevelPassed(2) && userInfoMgr.GetLevelPassed(3) && userInfoMgr.GetLevelPassed(4) && userInfoMgr.GetNewbieGuideUIStepNeedShow(6))
        {
            userInfoMgr.SetNewbieGuideUIStepNeedShow(6, false);
            Index = 16;
        }
        else
        {
            // Once step 6 is used up and nReturnFromTrailLevel is 1, the whole guide is switched
            // off and Index is left as it was.
            if (!userInfoMgr.GetNewbieGuideUIStepNeedShow(6) && ISingleton<UserInfoMgr>.Instance().nReturnFromTrailLevel == 1)
            {
                ISingleton<UserInfoMgr>.Instance().NeedShowNewbieGuideUI = false;
                return;
            }
            Index = -1;
        }

        // Step 13 is recorded and its flag cleared, but the panel is not opened for it.
        if (Index >= 0 && Index != 13)
        {
            UIWindowMgr.AddShowWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL, 200, true, true);
        }
    }

}
