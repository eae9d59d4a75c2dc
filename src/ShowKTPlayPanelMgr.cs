/*
 * Singleton entry points: the panel opens through UIWindowManager, and the button's visibility
 * goes out as a bool broadcast over Messenger.
 */
using UnityEngine;
public class ShowKTPlayPanelMgr :ISingleton<ShowKTPlayPanelMgr>
{
    public void ShowKTPlayPanel()
    {
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_KTPLAY_PANEL, 1000, false, true);
    }
    public void ShowKTPlayButton()
    {
        Messenger.Broadcast<bool>(UIEventType.EN_UI_SDK_KTPLAY_BUTTON_STATE, true);
    }
    public void HideKTPlayButton()
    {
        Messenger.Broadcast<bool>(UIEventType.EN_UI_SDK_KTPLAY_BUTTON_STATE, false);
    }
}
