/*
 * Asks the player to confirm quitting and logs a stat event for either choice; OK quits the
 * application and Cancel closes the panel.
 */
using UnityEngine;

public class ExitPanel : BaseWindow
{
	public UIButton btnOK;
	public UIButton btnCancel;
	bool _bInitListener;

	void OnEnable()
	{
		AddListener();
	}
	void OnDisable()
	{
		RemoveListener();
	}

	void AddListener()
	{
		if (_bInitListener)
			return;
		_bInitListener = true;

		UtilityFunction.AddButtonClickListener(btnOK, OnClickBtnOK);
		UtilityFunction.AddButtonClickListener(btnCancel, OnClickBtnCancel);
	}

	void RemoveListener()
	{
		if (!_bInitListener)
			return;
		_bInitListener = false;

		UtilityFunction.RemoveButtonClickListener(btnOK);
		UtilityFunction.RemoveButtonClickListener(btnCancel);
	}

	void OnClickBtnOK(GameObject go)
	{
        SDKController.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickExitPanelOk);

        // When this SDK flag is on, DCAgent is told about the exit before Application.Quit, which
        // Unity ignores in the editor.
        if(SDKController.GetSingleton().bEnableYiJieSDK)
        {
            DCAgent.onKillProcessOrExit();
        }

        Application.Quit();
	}

	void OnClickBtnCancel(GameObject go)
	{
        SDKController.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickExitPanelCancel);
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_EXIT_PANEL);
	}
}
