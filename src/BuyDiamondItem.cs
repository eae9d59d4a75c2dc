/*
 * Displays one purchasable diamond pack and runs its purchase. SetData fills the row's labels and
 * sprites from a BuyDiamondItemInfo and keeps it for later use. A click disables the button for
 * half a second, then either hands the pack to the first enabled payment path of SDKController or,
 * when none is enabled, grants it at once. PayCompleteHandleEvent is the shared completion
 * callback: it shows the gained diamonds and sends a report. The click handler is attached in
 * OnEnable and detached in OnDisable.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Row data for one pack; SetData reads every field, and nID also picks the localized title, so nID
/// 1 takes the first entry.
/// </summary>
public class BuyDiamondItemInfo
{
    public int nID;                  //表格中属性
    public int nNum;               //数量
    public int nGive;               //赠送多少
    public float fCost;             //花费RMB
    public float fGivePercent;      //折扣比率
    public string strImage = string.Empty;           //图片
}

/// <summary>
/// Store product record in which price holds display text, while price_amount and
/// price_currency_code hold the numeric amount and its currency.
/// </summary>
public class PayItemInfo
{
    public string productId;
    public string price;
    public double price_amount;
    public string price_currency_code;
    public string title;
    public string description;
}

public class BuyDiamondItem : MonoBehaviour ,PayInterface
{
    public UISprite sprImage;
    public UILabel labBuy;
    public UILabel labGivePercent;
    public UILabel labTitle;
    public UIButton btnBuy;              // 购买按钮
    public UISprite sprTips;

    /// <summary>
    /// Set only by SetData, so it stays null until SetData has run; the click and completion paths
    /// read it.
    /// </summary>
    private BuyDiamondItemInfo _itemInfo;
    /// <summary>
    /// Keeps AddListener and RemoveListener paired, so the click handler is registered at most once
    /// even if OnEnable runs again.
    /// </summary>
    private bool _bInitListener;
    [HideInInspector]
    public bool bInShop = true;
    private PayItemInfo PayInfo_;
    #region org unity function

    void Awake()
    {
        InitData();
    }

    void OnEnable()
    {
        AddListener();
    }

    void OnDisable()
    {
        RemoveListener();
    }
    #endregion

    #region function

    private void InitData()
    {
        
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;

        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnBuy,OnClickBuy,"effect_click_btn");
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;

        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnBuy);

    }

    private void OnClickBuy(GameObject go)
    {
        Debug.Log(_itemInfo.nID);
        // The button is disabled and re-enabled by ResetButtonState 0.5 s later; this also happens
        // when the method returns early below.
        btnBuy.isEnabled = false;
        Invoke("ResetButtonState",0.5f);
        if (_itemInfo == null)
            return;
        PayInfo payInfo = new PayInfo();
        // The cast truncates the cost, so 6.9 becomes 6.
        payInfo.price = (int)_itemInfo.fCost;
        payInfo.itemId = _itemInfo.nID.ToString();
        // strImage fills both the product name and the description.
        payInfo.productDesc = _itemInfo.strImage;
        payInfo.productName = _itemInfo.strImage;
        string data = JsonMapper.ToJson(payInfo);
        // The SDK flags are tested in this fixed order and only the first one that is set is used;
        // each path receives PayCompleteHandleEvent as its completion callback.
        if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableLenovoSDK)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnLenovoPay(_itemInfo.nID.ToString(), PayCompleteHandleEvent);
        }
        else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableMiGuSDK)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnMiGuPay(_itemInfo.nID.ToString(), PayCompleteHandleEvent);
        }
        else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableHuaWeiSDK)
        {      
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnHuaWeiPay(_itemInfo.nID.ToString(),PayCompleteHandleEvent); //华为SDK支付
        }        
        else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableYiJieSDK)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnYiJiePay(_itemInfo.nID.ToString(),PayCompleteHandleEvent); //易接SDK支付
                    }
        else if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableSDK)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().OnSDKPay(payInfo, PayCompleteHandleEvent);
        }
        else
        {
            // With no SDK enabled, the pack is granted immediately with no payment step.
            PayCompleteHandleEvent();
        }

        // The statistic is sent as soon as payment starts, not when it completes.
        if (bInShop)
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickBuyDiamond, _itemInfo.fCost.ToString());
        }
        else
        {
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickAddDiamond,_itemInfo.fCost.ToString());
        }
    }
    
    // 防止连续点击,0.5s内点击无效
    private void ResetButtonState()
    {
        btnBuy.isEnabled = true;
    }
    
    /**图片设置*/
    public void SetData(BuyDiamondItemInfo info)
    {
        if (info == null)
            return;
        _itemInfo = info;
        string strNum = string.Empty;
        // With nNum 60 and nGive 6 the label reads "+66"; with nGive 0 it reads "+60". The [b]…[-]
        // markup makes the text bold.
        if (info.nGive == 0)
        {
            strNum = "[b]+" + info.nNum + "[-]";
        }
        else
        {
            strNum = "[b]+" + (info.nNum + info.nGive) + "[-]";
        }
        // fGivePercent is a fraction: 0.1 shows "+10%".
        labGivePercent.text ="+"+ Mathf.RoundToInt(info.fGivePercent*100) + "%";
        // The tip sprite appears only for a positive bonus.
        sprTips.gameObject.SetActive(info.fGivePercent > 0);
        labBuy.text = "[b]"+info.fCost+"[-]";
        
        sprImage.spriteName = info.strImage;
        // English text gets a smaller title font.
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English)
        {
            labTitle.fontSize = 31;
        }
        // The localized string is comma-separated and nID is 1-based, so nID 3 takes the third
        // entry.
        labTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("ShopPanel_Diamond").Split(',')[info.nID-1];
        gameObject.SetActive(true);
    }

    public void PayCompleteHandleEvent()
    {
        GetInfo info = new GetInfo();
        // The player is granted the base count plus the bonus.
        info.nNum = _itemInfo.nNum + _itemInfo.nGive;
        info.eType = GetPropType.kDiamond;
        List<GetInfo> list = new List<GetInfo>();
        list.Add(info);
        ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list);
        // Reports the gained count together with the current Diamond balance from UserInfoMgr.
        GALNELOR.MonoSingleton<SDKController>.GetSingleton().GainDiamondDataEye("购买钻石", info.nNum, ISingleton<UserInfoMgr>.Instance().Diamond);  //钻石购买数据报告
        Debug.Log("支付成功，购买钻石" + (_itemInfo.nNum + _itemInfo.nGive) + "颗");
	}
    #endregion
}
