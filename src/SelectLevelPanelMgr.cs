/*
 * Singleton that opens the level-select window in one of three modes, first setting bAlphaAnim,
 * which SelectLevelPanel reads in InitUI and CreateItem. Only the animated mode stores a
 * completion callback and opens the window through AddShowWindow instead of ShowWindow.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class SelectLevelPanelMgr : ISingleton<SelectLevelPanelMgr>
{
    public bool bNoChapter;
    public bool bAlphaAnim;
    public Action animCompleteCallback;

    public void ShowSelectLevelPanel()
    {
        bAlphaAnim = false;
        bNoChapter = false;
        ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL, true, false, true, true);
    }

    public void ShowSelectLevelPanelWithAlphaAnim(Action callback)
    {
        bAlphaAnim = true;
        bNoChapter = false;
        animCompleteCallback = callback;
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL, 0, false, true);
    }

    public void ShowSelectLevelPanelNoChapter()
    {
        bAlphaAnim = false;
        bNoChapter = true;
        ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL, true, false, true, true);
    }
}
