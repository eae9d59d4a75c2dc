/*
 * The chapter-unlock dialog. It shows the chapter's text with the stars and diamonds it needs.
 * Unlock opens the chapter for free when the player has the stars, else for the diamonds (or
 * opens the diamond shop when they are short); an opened chapter is saved and
 * EN_UI_CHAPTER_UNLOCK is broadcast so the chapter buttons refresh.
 */
using UnityEngine;

public class UnlockPanel : BaseWindow
{
    public UIButton btnClose;
    public UIButton btnUnlock;
    public UILabel labTitle;
    public UILabel labContent;
    public UILabel labNeedStar;
    public UILabel labNeedDiamond;
    public UILabel labBtnUnlock;

    private bool _bInitListener;

    void OnEnable()
    {
        AddListener();
        InitUI();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    private void InitUI()
    {
        UnlockPanelMgr mgr = ISingleton<UnlockPanelMgr>.Instance();
        labTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("UnlockPanel_Title");
        labBtnUnlock.text = ISingleton<LocalizationMgr>.Instance().GetString("UnlockPanel_UnLock");
        labContent.text = mgr.strContent;
        labNeedStar.text = ISingleton<UserInfoMgr>.Instance().Star + "/" + mgr.nNeedStar;
        labNeedDiamond.text = mgr.nNeedDiamond.ToString();
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;
        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnClose, OnClickBtnClose, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnUnlock, OnClickBtnUnlock, "effect_click_btn");
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnClose);
        UtilityFunction.RemoveButtonClickListener(btnUnlock);
    }

    void OnClickBtnClose(GameObject go)
    {
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_UNLOCK_PANEL);
    }

    void OnClickBtnUnlock(GameObject go)
    {
        UnlockPanelMgr mgr = ISingleton<UnlockPanelMgr>.Instance();
        UserInfoMgr userInfo = ISingleton<UserInfoMgr>.Instance();
        if (userInfo.Star < mgr.nNeedStar)
        {
            if (userInfo.Diamond < mgr.nNeedDiamond)
            {
                ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
                return;
            }
            userInfo.Diamond -= mgr.nNeedDiamond;
            SDKController.GetSingleton().LostDiamondDataEye("解锁关卡", mgr.nNeedDiamond, userInfo.Diamond);
        }

        userInfo.SetChapterState(mgr.nCID, true);
        SDKController.GetSingleton().OnRecord(userInfo.NewChapterID.ToString());
        Messenger.Broadcast(UIEventType.EN_UI_CHAPTER_UNLOCK);
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_UNLOCK_PANEL);
    }
}
