/*
 * Shows one shop hero from HeroDetailPanelMgr.heroInfo and lets the player buy it with diamonds or
 * through a payment integration. OnEnable registers the three button handlers and fills the
 * labels, the icon and a grid of ability entries from that shared info. OnDisable unregisters the
 * handlers. Both purchase paths end by storing an owned HeroOwnInfo in UserInfoMgr and calling
 * RefreshBtn, which hides the buy button and shows goGot once the hero is owned. The diamond path
 * also deducts the price, selects the hero for its type slot and broadcasts EN_UI_BUY_HERO.
 */
using UnityEngine;

public class HeroDetailPanel : BaseWindow
{
    public UILabel labName;
    public UILabel labDiamond;
    public UILabel labMoney;
    public UILabel labContent;
    public UIButton btnBuy;
    public UIButton btnBuyByMoney;
    public UIButton btnClose;
    public UISprite sprIcon;
    public GameObject goGot;
    public GameObject goGrid;
    public GameObject goItem;

    /// <summary>
    /// Guards AddListener and RemoveListener, so repeated enable or disable calls neither register
    /// a handler twice nor remove handlers that were never added.
    /// </summary>
    private bool _bInitListener;
    public UILabel labContentT;
    public UILabel labBtnGet;

    public HeroDetailPanel()
    { }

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
        labContentT.text = ISingleton<LocalizationMgr>.Instance().GetString("HeroDetailPanel_text2");
        labBtnGet.text = ISingleton<LocalizationMgr>.Instance().GetString("HeroDetailPanel_text1");
        // For English, the ability text gets a fixed 20-point font; other languages keep the size
        // set on the label.
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English)
        {
            labContent.fontSize = 20;            
        }
        ShopHeroItemInfo info = ISingleton<HeroDetailPanelMgr>.Instance().heroInfo;
        // For each ability entry, its text is written into labContent and then goItem is cloned
        // under goGrid, so the text is set before that clone is made.
        for(int i = 0; i < info.strDetailList.Count; i++)
        {
            labContent.text = info.strDetailList[i].strAbilityDetail;             
            NGUITools.AddChild(goGrid, goItem).SetActive(true);
        }        
        labDiamond.text = info.nPrice.ToString();
        // The money label shows the same nPrice followed by a localized suffix, so a price of 6
        // shows as 6 plus that suffix.
        labMoney.text = info.nPrice + ISingleton<LocalizationMgr>.Instance().GetString("BuyDiamondPanel_text1");
        labName.text = info.strHeroName;
        sprIcon.spriteName = info.strHeroIcon;

        RefreshBtn();
    }

    private void AddListener()
    {
        if (_bInitListener)
        {
            return;
        }

        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnBuy, OnClickBtnBuy, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnBuyByMoney, OnClickBtnBuyByMoney, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnClose, OnClickBtnClose, "effect_click_btn");
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }

        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnBuy);
        UtilityFunction.RemoveButtonClickListener(btnBuyByMoney);
        UtilityFunction.RemoveButtonClickListener(btnClose);
    }

    private void OnClickBtnBuy(GameObject go)
    {
        ShopHeroItemInfo info = ISingleton<HeroDetailPanelMgr>.Instance().heroInfo;
        // With too few diamonds, the diamond shop opens instead, and nothing is deducted or
        // granted.
        if (ISingleton<UserInfoMgr>.Instance().Diamond < info.nPrice)
        {
            ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
        }
        else
        {
            // Example: with 300 diamonds and a price of 200, the balance drops to 100, and that
            // new balance is reported to the SDK together with the price.
            ISingleton<UserInfoMgr>.Instance().Diamond -= info.nPrice;
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().LostDiamondDataEye("购买角色", info.nPrice, ISingleton<UserInfoMgr>.Instance().Diamond);
            HeroOwnInfo ownInfo = new HeroOwnInfo();
            ownInfo.bGet = true;
            ownInfo.nHeroID = info.nID;
            ISingleton<UserInfoMgr>.Instance().SetHeroOwnInfo(info.nID, ownInfo);
            ISingleton<UserInfoMgr>.Instance().reflashHeroAchievement();

            // The hero becomes the in-use hero for its type. The using-hero array is indexed by
            // the numeric value of _eHeroType, so that value has to fall within the array's
            // length.
            int[] nHeroArray = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();
            nHeroArray[(int)info._eHeroType] = info.nID;
            ISingleton<UserInfoMgr>.Instance().SetUsingHeroArray(nHeroArray);

            // The broadcast comes after ownership and the using-hero array are saved, so listeners
            // read the updated state.
            Messenger.Broadcast(UIEventType.EN_UI_BUY_HERO);
            RefreshBtn();
        }
    }
    private void OnClickBtnBuyByMoney(GameObject go)
    {
        ShopHeroItemInfo info = ISingleton<HeroDetailPanelMgr>.Instance().heroInfo;
        // payInfo is passed on only in the generic SDK branch; the other branches send just the
        // hero ID as a string.
        PayInfo payInfo = new PayInfo();
        payInfo.price = info.nPrice;
        payInfo.itemId = info.nID.ToString();
        payInfo.productDesc = info.strHeroName;
        payInfo.productName = info.strHeroName;
        // The integration flags are checked in this order and only the first enabled one is used.
        // Each integration receives PayCompleteHandleEvent as its completion callback.
        if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableLenovoSDK)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnLenovoPay(info.nID.ToString(), PayCompleteHandleEvent);
        }
        else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableMiGuSDK)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnMiGuPay(info.nID.ToString(), PayCompleteHandleEvent);
        }
        else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableHuaWeiSDK)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnHuaWeiPay(info.nID.ToString(), PayCompleteHandleEvent);
        }
        else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableSDK)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnSDKPay(payInfo, PayCompleteHandleEvent);
        }
        else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableYiJieSDK)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnYiJiePay(info.nID.ToString(), PayCompleteHandleEvent);
        }
        else
        {
            // When no integration flag is set, the hero is granted at once.
            PayCompleteHandleEvent();
        }
    }

    private void OnClickBtnClose(GameObject go)
    {      
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_HERODETAIL_PANEL, true, true);
    }

    private void RefreshBtn()
    {
        ShopHeroItemInfo info = ISingleton<HeroDetailPanelMgr>.Instance().heroInfo;
        // nBuyType 1 toggles the diamond button and 2 toggles the money button; either one is
        // shown only while the hero is not yet owned. Any other value leaves both buttons as they
        // were.
        if (info.nBuyType == 1)
        {
            btnBuy.gameObject.SetActive(!ISingleton<UserInfoMgr>.Instance().GetHeroOwnInfo(info.nID).bGet);
        }
        else if (info.nBuyType == 2)
        {
            btnBuyByMoney.gameObject.SetActive(!ISingleton<UserInfoMgr>.Instance().GetHeroOwnInfo(info.nID).bGet);
        }
        // goGot is shown exactly when the hero is owned, whatever the nBuyType.
        goGot.SetActive(ISingleton<UserInfoMgr>.Instance().GetHeroOwnInfo(ISingleton<HeroDetailPanelMgr>.Instance().heroInfo.nID).bGet);
    }

    /// <summary>
    /// Grants the hero after a payment completes: it records ownership and refreshes achievements
    /// and buttons. Unlike the diamond path, it neither changes the in-use hero nor broadcasts
    /// EN_UI_BUY_HERO.
    /// </summary>
    private void PayCompleteHandleEvent()
    {
        ShopHeroItemInfo info = ISingleton<HeroDetailPanelMgr>.Instance().heroInfo;
        HeroOwnInfo ownInfo = new HeroOwnInfo();
        ownInfo.bGet = true;
        ownInfo.nHeroID = info.nID;
        ISingleton<UserInfoMgr>.Instance().SetHeroOwnInfo(info.nID, ownInfo);
        ISingleton<UserInfoMgr>.Instance().reflashHeroAchievement();

        RefreshBtn();
    }
}
