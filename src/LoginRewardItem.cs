/*
 * Renders one day of the login reward list. SetData stores the reward info and click callback,
 * rebuilds the grid with one diamond entry and one entry per prop, and sets the claim button from
 * the info's get state. Clicking the enabled button hands the stored info back through that
 * callback. OnEnable registers the button handler and refreshes the localized texts; OnDisable
 * unregisters the handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoginRewardItem : MonoBehaviour
{
    public GameObject goGrid;
    public GameObject goDiamondItem;
    public GameObject goPropItem;

    public UILabel labDay;
    public UISprite sprTextGot;
    public UIButton btnGet;

    private LoginRewardItemInfo _itemInfo;
    private Action<LoginRewardItemInfo> callback;

    private bool _bInitListener;
    public UISprite sprReward;
    public UILabel labBtnGet;
    public UILabel labTips;

    void Awake()
    {
        InitData();
    }

    void OnEnable()
    {
        AddListener();
        initUI();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    private void InitData()
    {

    }

    void initUI()
    {

        sprReward.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("LoginRewardPanel_SprReward");
        labBtnGet.text = "[b]" + ISingleton<LocalizationMgr>.Instance().GetString("AchievementPanel_Sign1") + "[-]";
        labTips.text = "[b]" + ISingleton<LocalizationMgr>.Instance().GetString("LoginRewardPanel_Tips") + "[-]";
    }

    private void AddListener()
    {
        if (_bInitListener)
        {
            return;
        }

        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnGet, OnClickGetBtn, "effect_click_btn");
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }

        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnGet);
    }

    public void SetData(LoginRewardItemInfo info, Action<LoginRewardItemInfo> _callback)
    {
        // Null info returns early and leaves the previous data, grid and callback in place.
        if (info == null)
        {
            return;
        }

        _itemInfo = info;
        if (labDay)
        {
            labDay.text = ISingleton<LocalizationMgr>.Instance().GetString("LoginRewardPanel_Day", info.nDay);
            // Day 8 replaces the numbered day label with a separate localized text, and the tips
            // text is set again below.
            if (info.nDay == 8)
            {
                labDay.text = ISingleton<LocalizationMgr>.Instance().GetString("LoginRewardPanel_RewardDay");
            }
        }
        if (labTips && info.nDay == 8)
        {
            labTips.text = ISingleton<LocalizationMgr>.Instance().GetString("LoginRewardPanel_Tips");
        }
        // Earlier reward entries are destroyed so a reused item does not keep rewards from a
        // previous SetData call.
        NGUITools.DestroyChildren(goGrid.transform);

        if (_itemInfo.nDiamond > 0)
        {
            GameObject diamondObj = NGUITools.AddChild(goGrid, goDiamondItem);
            if (diamondObj != null)
            {
                // The prefab needs a child named labNum; without it, FindChild returns null and
                // the GetComponent call throws.
                UILabel labDiamondNum = diamondObj.transform.FindChild("labNum").GetComponent<UILabel>();
                labDiamondNum.text = _itemInfo.nDiamond.ToString();
                diamondObj.SetActive(true);

                UIGrid grid = goGrid.GetComponent<UIGrid>();
                if (grid != null)
                {
                    grid.repositionNow = true;
                }
            }
        }

        List<PropInfo> propList = _itemInfo.propList;
        if (propList != null && propList.Count > 0)
        {
            for (int i = 0; i < propList.Count; i++)
            {
                GameObject obj = NGUITools.AddChild(goGrid, goPropItem);
                if (obj == null)
                {
                    continue;
                }
                UISprite sprItemIcon = obj.transform.FindChild("sprIcon").GetComponent<UISprite>();
                // Icon sprite names are prop_ plus the prop ID, so ID 3 uses the sprite prop_3.
                sprItemIcon.spriteName = "prop_" + propList[i].nPropID;
                UILabel labPriceNum = obj.transform.FindChild("labNum").GetComponent<UILabel>();
                labPriceNum.text = propList[i].nNum.ToString();
                obj.SetActive(true);

                // Setting repositionNow lets the UIGrid lay out the new children on its next
                // update.
                UIGrid grid = goGrid.GetComponent<UIGrid>();
                if (grid != null)
                {
                    grid.repositionNow = true;
                }
            }
        }

        callback = _callback;

        SetState(_itemInfo.eGetType);
        // Activating the item can run OnEnable, which re-applies the localized button and tips
        // texts.
        this.gameObject.SetActive(true);
    }

    public LoginRewardItemInfo GetItemInfo()
    {
        return _itemInfo;
    }

    public void Reset()
    {
        SetState(LoginRewardGetType.kCanNotGet);
    }

    private void SetState(LoginRewardGetType type)
    {
        switch (type)
        {
            // kCanNotGet only disables the button and leaves the got marker as it was.
            case LoginRewardGetType.kCanNotGet:
                btnGet.isEnabled = false;
                break;
            case LoginRewardGetType.kCanGet:
                btnGet.isEnabled = true;
                sprTextGot.gameObject.SetActive(false);
                break;
            case LoginRewardGetType.kGot:
                btnGet.isEnabled = false;
                sprTextGot.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    private void OnClickGetBtn(GameObject go)
    {
        // Nothing happens when no callback was set through SetData.
        if (this.callback != null)
        {
            this.callback(_itemInfo);
        }
    }
}
