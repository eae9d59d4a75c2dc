/*
 * Shows a line of text as a tip over the other windows, at a position in the UI, until HideTips
 * (or, for a pay tip, its close button) takes it away. A new tip replaces the one showing.
 */
using UnityEngine;

public class TextTipsPanelMgr : ISingleton<TextTipsPanelMgr>
{
    public string strTips = string.Empty;
    public Vector2 v2Pos = Vector2.zero;
    public TextTipsPanel.TipsTpye eTipsType = TextTipsPanel.TipsTpye.pay;

    public TextTipsPanelMgr()
    { }

    public void ShowTips(string tips, Vector2 pos, TextTipsPanel.TipsTpye type)
    {
        strTips = tips;
        v2Pos = pos;
        eTipsType = type;

        // 已经显示时先关掉，重新打开才会刷新内容
        if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_TEXT_TIPS_PANEL))
        {
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_TEXT_TIPS_PANEL, false, false);
        }
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_TEXT_TIPS_PANEL, 0, true);
    }

    public void HideTips()
    {
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_TEXT_TIPS_PANEL, false, false);
    }
}
