/*
 * Queues the power purchase window for display through the window manager.
 */
using UnityEngine;

public class BuyPowerPanelMgr : ISingleton<BuyPowerPanelMgr> {
	public void ShowBuyPowerPanel() {
		ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_BUYPOWER_PANEL, 0, true);
	}
}
