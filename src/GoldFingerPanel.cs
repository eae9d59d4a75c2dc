/*
 * The window the title screen's gold-finger button opens. The code gives it no content; it
 * closes on its close button.
 */
using UnityEngine;

public class GoldFingerPanel : BaseWindow
{
    public UIButton btnClose;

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
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_GOLDFINGER_PANEL, true, true);
    }
}
