/*
 * Displays one hero for sale and runs its purchase. ShopHeroItemInfo carries the hero's id, name,
 * icon, price, buy type, ability list and hero-type slot. SetData stores it, picks the diamond or
 * money price display and shows the item. A diamond purchase deducts the price locally, while a
 * money purchase goes through whichever SDK payment path is enabled; both end by recording the
 * hero as owned and refreshing the button. Every item listens for EN_UI_BUY_HERO and re-checks
 * ownership when it arrives.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShopHeroItemInfo
{
    public string     strHeroName   = string.Empty;            //商品显示的名称
    public int        nID           = 0;
    public int        nBuyType      = 1;                       //购买类型（钻石:1   钱:2 ）
    public int        nPrice        = 0;
    public string     strHeroIcon   = string.Empty;
    public List<HeroAbilityConfig> strDetailList;
    /// <summary>
    /// Its integer value indexes the in-use hero array when the hero is bought with diamonds.
    /// </summary>
    public SelectHeroType _eHeroType;
}
public class ShopHeroItem:MonoBehaviour
{
   public UILabel  labName;
   public UILabel  labDiamond;
    public UILabel  labMoney;
   public UISprite sprDiamond;
   public UIButton btnBuy;
   public UIButton btnShowDetail;
   public GameObject goGot;
   public UISprite     sprIcon;
   private ShopHeroItemInfo _itemInfo;
   /// <summary>
   /// This guards against double subscription. The Messenger listener is removed with a new
   /// Callback over the same method, which matches because delegates compare equal by target and
   /// method.
   /// </summary>
   private bool _bInitListener;
    public UILabel  labGoGot;
    #region 初始化与消亡
   void OnEnable()
   {
       initUI();
       AddListener();
   }
    void OnDisable()
    {
        RemoveListener();
    }
    void initUI()
    {
        labGoGot.text =ISingleton<LocalizationMgr>.Instance().GetString("ShopPanel_HeroPanel_text1");
    }
    void AddListener()
    {
        if (_bInitListener)
        {
            return;
        }
        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnBuy, OnClickBtnBuy,"effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnShowDetail, OnClickBtnShowDetail,"effect_click_btn");
        Messenger.AddListener(new Callback(RefreshBtn), UIEventType.EN_UI_BUY_HERO);
    }
    void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnBuy);
        UtilityFunction.RemoveButtonClickListener(btnShowDetail);
        Messenger.RemoveListener(new Callback(RefreshBtn), UIEventType.EN_UI_BUY_HERO);
    }
    #endregion
    #region
    void OnClickBtnBuy(GameObject go)
    {
		if (_itemInfo.nBuyType==1)
	    {
			// With too few diamonds nothing is deducted and the diamond shop opens instead. For
			// example, a price of 300 with 250 diamonds opens the shop, while 500 diamonds leave
			// 200 after the purchase.
			if (ISingleton<UserInfoMgr>.Instance().Diamond < _itemInfo.nPrice)
	        {
	            ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
	        }
	        else
	        {
	            ISingleton<UserInfoMgr>.Instance().Diamond -= _itemInfo.nPrice;
                    GALNELOR.MonoSingleton<SDKController>.GetSingleton().LostDiamondDataEye("购买角色", _itemInfo.nPrice, ISingleton<UserInfoMgr>.Instance().Diamond);
	            HeroOwnInfo info = new HeroOwnInfo();
	            info.bGet = true;
	            info.nHeroID = _itemInfo.nID;
	            ISingleton<UserInfoMgr>.Instance().SetHeroOwnInfo(_itemInfo.nID, info);
                ISingleton<UserInfoMgr>.Instance().reflashHeroAchievement();
                // The bought hero also becomes the in-use hero for its type: the array slot at
                // _eHeroType is overwritten and written back.
                int[] arrayID = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();
                arrayID[(int)_itemInfo._eHeroType] = _itemInfo.nID;
                ISingleton<UserInfoMgr>.Instance().SetUsingHeroArray(arrayID);

	             RefreshBtn();
			}
		}
        else if (_itemInfo.nBuyType == 2)   //付钱才能购买
        {
            FYDebug.Log("使用钱够买英雄"+_itemInfo.nID);
            PayInfo payInfo = new PayInfo();
            payInfo.price = _itemInfo.nPrice;
            payInfo.itemId = _itemInfo.nID.ToString();
            payInfo.productDesc = _itemInfo.strHeroName;
            payInfo.productName = _itemInfo.strHeroName;
            // Only the first enabled SDK flag in this order is used. payInfo goes only to the
            // generic SDK branch; the others get the hero id as a string.
            if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableLenovoSDK)
            {
                GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnLenovoPay(_itemInfo.nID.ToString(), PayCompleteHandleEvent);
            }
            else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableMiGuSDK)
            {
                GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnMiGuPay(_itemInfo.nID.ToString(),PayCompleteHandleEvent);
            }
            else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableHuaWeiSDK)
            {
                GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnHuaWeiPay(_itemInfo.nID.ToString(), PayCompleteHandleEvent);
            }
            else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableSDK)
            {
                GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnSDKPay(payInfo, PayCompleteHandleEvent);
            }
            else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableYiJieSDK)
            {
               GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnYiJiePay(_itemInfo.nID.ToString(),PayCompleteHandleEvent);
            }
            else
            {
                // When no payment SDK is enabled, the purchase completes at once without any
                // charge.
                PayCompleteHandleEvent();
            }
        }

        #region 统计数据
        // This is sent for every click, including clicks that end at the diamond shop and buy
        // types other than 1 or 2, for which nothing else happens.
        GALNELOR.MonoSingleton<SDKController>.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickBuyHero, _itemInfo.strHeroName);
        #endregion
    }
    void OnClickBtnShowDetail(GameObject go)
    {
        ISingleton<HeroDetailPanelMgr>.Instance().ShowChestDetailPanel(_itemInfo);
    }
    #endregion

    public void SetData(ShopHeroItemInfo info)
    {
        if (info == null)
        {
            return;
        }
        _itemInfo = info;
        labName.text = info.strHeroName;
        // For any other buy type neither branch runs, and the three price widgets keep their
        // previous visibility. Both price labels are filled either way.
        if (_itemInfo.nBuyType==1)
        {
            labDiamond.gameObject.SetActive(true);
            sprDiamond.gameObject.SetActive(true);
            labMoney.gameObject.SetActive(false);
        }
        else if (_itemInfo.nBuyType==2)
        {
            labDiamond.gameObject.SetActive(false);
            sprDiamond.gameObject.SetActive(false);
            labMoney.gameObject.SetActive(true);
        }
        labDiamond.text = info.nPrice.ToString();
        labMoney.text = info.nPrice+ISingleton<LocalizationMgr>.Instance().GetString("BuyDiamondPanel_text1");
        sprIcon.spriteName = info.strHeroIcon;
        RefreshBtn();
        gameObject.SetActive(true);
    }
    void RefreshBtn()
    {
        // Ownership decides which of the two shows: the buy button while the hero is not owned,
        // and the owned marker once it is.
        btnBuy.gameObject.SetActive(!ISingleton<UserInfoMgr>.Instance().GetHeroOwnInfo(_itemInfo.nID).bGet);
        goGot.SetActive(ISingleton<UserInfoMgr>.Instance().GetHeroOwnInfo(_itemInfo.nID).bGet);
    }
    void PayCompleteHandleEvent()
    {
        // Unlike the diamond path, this marks ownership and refreshes achievements but leaves the
        // in-use hero array unchanged.
        HeroOwnInfo info = new HeroOwnInfo();
        info.bGet = true;
        info.nHeroID =  _itemInfo.nID;
        ISingleton<UserInfoMgr>.Instance().SetHeroOwnInfo(_itemInfo.nID, info);
        ISingleton<UserInfoMgr>.Instance().reflashHeroAchievement();
        RefreshBtn();
    }
}
