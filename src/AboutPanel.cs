/*
 * Closes the about window through the window manager when its close button is clicked. The button
 * is wired up while the panel is enabled and unwired when it is disabled.
 */
using UnityEngine;

public class AboutPanel : BaseWindow
{
    public UIButton btnClose;

    /// <summary>
    /// Stops enable and disable from adding or removing the close-button listener twice.
    /// </summary>
    private bool _bInitListener = false;


    void OnEnable()
    {        
        AddListener();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;
        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnClose, OnClickBtnClose, "effect_click_btn");
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnClose);
    }

    void OnClickBtnClose(GameObject go)
    {
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_ABOUT_PANEL, true, true);
    }


}
