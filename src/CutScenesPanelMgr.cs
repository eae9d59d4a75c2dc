/*
 * Holds the fade mode and the callback that CutScenesPanel reads when it is enabled.
 * ShowCutScenesPanel clears the mode and shows the window directly, while the other method sets
 * the mode, stores the callback and queues the window.
 */
using UnityEngine;
using System;

public class CutScenesPanelMgr : ISingleton<CutScenesPanelMgr> {
	public bool _bAlpha;
	public Action animCompleteCallback;

	public void ShowCutScenesPanel() {
		_bAlpha = false;
		ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_CUTSCENES_PANEL, true, false);
	}

    public void ShowMainScenePanelWithAlphaAnim(Action callback)
    {
        _bAlpha = true;
        animCompleteCallback = callback;
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_CUTSCENES_PANEL);
    }
}
