/*
 * The gift-pack popup: shows the name of the pack GiftPanelMgr was asked for ("UIGiftPanel_" plus
 * the GiftType name in the localization table) and closes on its close button. Nothing in the
 * code says what a pack holds or costs, so it offers no purchase.
 */
using UnityEngine;

public class GiftPanel : BaseWindow
{
    public UIButton btnClose;
    public UILabel labTitle;

    private bool _bInitListener;

    void OnEnable()
    {
        AddListener();
        labTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("UIGiftPanel_" + ISingleton<GiftPanelMgr>.Instance().eGiftType);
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
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_GIFT_PANEL);
    }
}
