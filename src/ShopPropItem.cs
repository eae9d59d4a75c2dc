/*
 * Shows one prop for sale and buys it with diamonds. SetData fills the title, icon and cost from a
 * PropItemInfo. OnClickBuy deducts the cost and opens GetPanelMgr's reward panel with the mapped
 * GetPropType. The buy button stays disabled while a purchase is open and is re-enabled by
 * ResetButtonState.
 */
using UnityEngine;
using System.Collections.Generic;
public class PropItemInfo
{
    public PropType propType = PropType.kCover;
    public int      nNum     = 0;
    public float    fCost    = 0f;
}
public class ShopPropItem :MonoBehaviour
{
    public UILabel  labTitle;
    public UISprite sprIcon;
    public UILabel  labCost;
    public UIButton btnBuy;
    public PropItemInfo _itemInfo;
    private bool _bInitListener;
    #region 初始化与消亡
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
    void InitData()
    {
    }
    void AddListener()
    {
        if (_bInitListener)
        {
            return;
        }
        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnBuy, OnClickBuy,"effect_click_btn");
    }
    void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnBuy);
    }
    #endregion
    void OnClickBuy(GameObject go)
    {
        // The button is disabled first so that further clicks are ignored during a purchase. It
        // comes back at once when diamonds are short; otherwise it returns only when the reward
        // panel calls ResetButtonState.
        btnBuy.isEnabled = false;
        if (ISingleton<UserInfoMgr>.Instance().Diamond < _itemInfo.fCost)
        {
            ResetButtonState();
            ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
        }
        else
        {
            // The check compares against the float cost, but the deduction truncates it to an int.
            ISingleton<UserInfoMgr>.Instance().Diamond -= (int)_itemInfo.fCost;
            GetInfo info = new GetInfo();
            info.nNum  = _itemInfo.nNum;
            info.eType = getGetPanelType(_itemInfo.propType);
            List<GetInfo> list = new List<GetInfo>();
            list.Add(info);
            ISingleton<GetPanelMgr>.Instance().ShowGetPanel (list, ResetButtonState);
        }
    }
    GetPropType getGetPanelType(PropType type)
    {
        // Unmatched prop types fall back to kCover.
        GetPropType ret = GetPropType.kCover;
        switch (type)
        {
            case PropType.kCover:
                ret = GetPropType.kCover;
                break;
            case PropType.kInvincible:
                ret = GetPropType.kInvincible;
                break;
            case PropType.kMagnet:
                ret = GetPropType.kMagnet;
                break;
            case PropType.kRevive:
                ret = GetPropType.kRevive;
                break;
        }
        return ret;
    }
    void ResetButtonState()
    {
        btnBuy.isEnabled = true;
    }
    #region 数据设置
    public void SetData(PropItemInfo info)
    {
        if (info == null)
        {
            return;
        }
        _itemInfo = info;
        labCost.text = "[b]" + info.fCost + "[-]";
        // The enum value picks both the sprite and the title. A value of 3 gives sprite prop_3 and
        // the third comma-separated entry of ShopPanel_Prop, followed by × and the count, so enum
        // values must start at 1.
        sprIcon.spriteName = "prop_" + ((int)info.propType);
        labTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("ShopPanel_Prop").Split(',')[(int)info.propType-1]+"×"+_itemInfo.nNum.ToString();
        gameObject.SetActive(true);
    }
    #endregion
}
