/*
 * Stores the entry mode and completion callback that MainScenePanel.InitUI reads when the panel
 * enables, so each show method sets them before opening the window. ShowMainScenePanel changes
 * only the mode and leaves any earlier callback in place.
 */
using UnityEngine;

public class MainScenePanelMgr : ISingleton<MainScenePanelMgr>
{
	public MainScenePanelAnimType type;
	public System.Action animCompleteCallback;

	public void ShowMainScenePanel()
	{
		type = MainScenePanelAnimType.kNone;
		UIWindowManager.Instance().ShowWindow(UIWindowID.EN_UIWID_MAINSCENE_PANEL,true,false,true);
	}

	public void ShowMainScenePanelWithAlphaAnimWithBook(System.Action callback)
	{
		this.type = MainScenePanelAnimType.kAlphaWithBook;
		this.animCompleteCallback = callback;
		UIWindowManager.Instance ().AddShowWindow (UIWindowID.EN_UIWID_MAINSCENE_PANEL);
	}

	public void ShowMainScenePanelWithAlphaAnim(System.Action callback)
	{
		this.type = MainScenePanelAnimType.kAlpha;
		this.animCompleteCallback = callback;
		UIWindowManager.Instance().AddShowWindow(UIWindowID.EN_UIWID_MAINSCENE_PANEL);
	}
}
