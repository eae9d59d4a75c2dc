/*
 * The text tip: labTips carries the text and sits at the position TextTipsPanelMgr was given
 * (a local position in the UI). A pay tip (also used for the tips of a level) has a close button;
 * the game-time tip (play time used up for today) has none and stays.
 */
using UnityEngine;

public class TextTipsPanel : BaseWindow
{
    public enum TipsTpye
    {
        pay,
        gametime,
    }

    public UILabel labTips;
    public UIButton btnClose;

    private bool _bInitListener;

    void OnEnable()
    {
        AddListener();
        TextTipsPanelMgr mgr = ISingleton<TextTipsPanelMgr>.Instance();
        labTips.text = mgr.strTips;
        labTips.transform.localPosition = new Vector3(mgr.v2Pos.x, mgr.v2Pos.y, 0f);
        btnClose.gameObject.SetActive(mgr.eTipsType == TipsTpye.pay);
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
        ISingleton<TextTipsPanelMgr>.Instance().HideTips();
    }
}
