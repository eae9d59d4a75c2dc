/*
 * Queues the key purchase window for display through the window manager.
 */
using UnityEngine;

public class BuyKeyPanelMgr : ISingleton<BuyKeyPanelMgr> {
	public void ShowBuyKeyPanel() {
		ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_BUYKEY_PANEL, 0, true);
	}
}
