/*
 * Opens the reward popup for a list of rewards. The list and the callback wait here until the
 * GetPanel credits and shows them; the popup runs the callback when it closes.
 */
using System;
using System.Collections.Generic;

public class GetPanelMgr : ISingleton<GetPanelMgr>
{
    private List<GetInfo> _listGetInfo;
    private Action _callback;

    public GetPanelMgr()
    { }

    public List<GetInfo> ListGetInfo
    {
        get { return _listGetInfo; }
    }

    public Action Callback
    {
        get { return _callback; }
    }

    public void ShowGetPanel(List<GetInfo> list, Action callback = null)
    {
        // 已经打开的先关掉，新开的界面才会领取这一次的奖励
        if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_GET_PANEL))
        {
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_GET_PANEL, true, false);
        }

        _listGetInfo = list;
        _callback = callback;
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_GET_PANEL, 0, true);
    }
}
