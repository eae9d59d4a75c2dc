/*
 * Asks UIWindowManager to show the main menu; the alpha variant first sets bAlpha so MainMenuPanel
 * opens hidden and fades in after the book animation.
 */
using UnityEngine;

public class MainMenuPanelMgr : ISingleton<MainMenuPanelMgr> {
    public bool bAlpha;
    public void ShowMainMenuPanel()
    {
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_MAINMENU_PANEL);
    }

    public void ShowMainMenuPanelWithAlpha()
    {
        bAlpha = true;
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_MAINMENU_PANEL);
    }
}
