/*
 * Queues the diamond purchase window for display through the window manager.
 */
using UnityEngine;

public class BuyDiamondPanelMgr : ISingleton<BuyDiamondPanelMgr> {
	public void ShowBuyDiamondPanel() {
		ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_BUYDIAMOND_PANEL, 0, true);
	}
}
