/*
 * Shows an eight-day sign-in reward list and lets the player claim the current day. Each OnEnable
 * registers the close button, sets the title and calls GetData. GetData destroys and rebuilds the
 * rows from the fixed table in GetLoginRewardByDays, keeps the last day whose state is kCanGet in
 * _nSignDay, and scrolls toward it. A claim from a row calls OnClickGetBtn, which records the
 * sign-in and turns the reward into GetInfo entries for the get panel. It then reports the claim
 * to the SDK and rebuilds the list so row states refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LoginRewardPanel : BaseWindow
{

    public GameObject goGrid;
    public GameObject goItem;
    public UIScrollView scrollView;
    public UIScrollBar scrollbar;
    public UIButton btnClose;
    /// <summary>
    /// Day to claim, set by GetData; 0 means no day is claimable and leaves the scrollbar at its
    /// start.
    /// </summary>
    private int _nSignDay;
    private bool _bInitListener;
    public UILabel labTitle;

    void Awake()
    {
        InitData();
    }

    void Start()
    {
        //调整panel层级
        UIPanel panel = this.transform.GetComponent<UIPanel>();
        if (panel != null)
        {
            // One above this window's panel depth, so the scroll view's clipped panel draws on top
            // of it.
            scrollView.panel.depth = panel.depth + 1;
        }
    }

    void OnEnable()
    {
        AddListener();
        InitUI();
        GetData();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    void InitData()
    {
    }

    void InitUI()
    {
        labTitle.text = "[b]" + ISingleton<LocalizationMgr>.Instance().GetString("LoginRewardPanel_Title") + "[-]";
    }

    void AddListener()
    {
        // Keeps a second OnEnable without an OnDisable from registering the close button twice;
        // RemoveListener clears the flag.
        if (_bInitListener) return;
        _bInitListener = true;

        UtilityFunction.AddButtonClickListener(btnClose, OnClickCloseBtn, "effect_click_btn");
    }

    void RemoveListener()
    {
        if (!_bInitListener) return;
        _bInitListener = false;

        UtilityFunction.RemoveButtonClickListener(btnClose);
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    /// <param name="go"></param>
    void OnClickCloseBtn(GameObject go)
    {
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_LOGINREWARD_PANEL, true, true);
    }

    /// <summary>
    /// 点击领取按钮
    /// </summary>
    /// <param name="itemInfo"></param>
    void OnClickGetBtn(LoginRewardItemInfo itemInfo)
    {
        // Signs in the day found by the last GetData, not itemInfo.nDay, so a click on any row
        // records that same day.
        ISingleton<UserInfoMgr>.Instance().SetSignIn(_nSignDay);
        //英雄免费领取接口
        HeroOwnInfo ownInfo = new HeroOwnInfo();
        ownInfo.bGet = true;
        ownInfo.nHeroID = 1005;
        ISingleton<UserInfoMgr>.Instance().SetHeroOwnInfo(1005, ownInfo);

        int nDiamond = itemInfo.nDiamond;
        List<PropInfo> propList = itemInfo.propList;

        // Diamonds go first, then each prop in table order; day 3 yields 10 diamonds, 2 Magnet and
        // 2 Revive.
        List<GetInfo> list = new List<GetInfo>();
        if (nDiamond > 0)
        {
            GetInfo getInfo = new GetInfo();
            getInfo.eType = GetPropType.kDiamond;
            getInfo.nNum = nDiamond;
            list.Add(getInfo);

        }

        // propList is null for day 2, which has diamonds only, so this check is needed.
        if (propList != null && propList.Count > 0)
        {
            for (int i = 0; i < propList.Count; i++)
            {
                GetInfo getInfo = new GetInfo();
                getInfo.eType = OnGetInfoKey(propList[i].nPropID);
                getInfo.nNum = propList[i].nNum;
                list.Add(getInfo);
            }
        }

        //显示获得界面
        ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list, null);

        // Skipped for days without diamonds, such as 5 and 8; the balance passed is whatever
        // UserInfoMgr reports at this point.
        if (nDiamond > 0)
            SDKController.GetSingleton().GainDiamondDataEye("签到奖励", nDiamond, ISingleton<UserInfoMgr>.Instance().Diamond);

        //刷新列表
        GetData();
        // Click statistic sent with an empty payload, after GetData above has rebuilt the rows and
        // recomputed _nSignDay from the new sign-in states.
        SDKController.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickLoginReward, string.Empty);
    }

    /// <summary>
    /// 获得物品对应的key
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    GetPropType OnGetInfoKey(int propId)
    {
        // Unmatched IDs fall back to kCover, the same as ID 1; IDs 1 to 4 map to Cover, Magnet,
        // Revive and Invincible.
        GetPropType ePropType = GetPropType.kCover;
        if (propId == 1)
        {
            ePropType = GetPropType.kCover;
        }
        else if (propId == 2)
        {
            ePropType = GetPropType.kMagnet;
        }
        else if (propId == 3)
        {
            ePropType = GetPropType.kRevive;
        }
        else if (propId == 4)
        {
            ePropType = GetPropType.kInvincible;
        }
        return ePropType;
    }

    void GetData()
    {
        // Old rows are destroyed first, so repeated calls, such as after a claim, never stack
        // duplicate rows.
        NGUITools.DestroyChildren(goGrid.transform);
        _nSignDay = 0;
        //添加8天登录奖励
        for (int i = 0; i < 8; i++)
        {
            int nDays = i + 1;
            LoginRewardItemInfo itemInfo = GetLoginRewardByDays(nDays);
            GameObject goAdd = NGUITools.AddChild(goGrid, goItem);
            // A row that fails to spawn or lacks LoginRewardItem is skipped, and its day then
            // cannot set _nSignDay.
            if (goAdd == null) continue;
            LoginRewardItem item = goAdd.GetComponent<LoginRewardItem>();
            if (item == null) continue;
            item.SetData(itemInfo, OnClickGetBtn);
            // Later days overwrite earlier ones, so if several days are kCanGet the highest one
            // wins.
            if (itemInfo.eGetType == LoginRewardGetType.kCanGet)
            {
                _nSignDay = itemInfo.nDay;
            }
        }

        //跳转滚动条
        if (_nSignDay == 0)
        {
            scrollbar.value = 0;
        }
        else
        {
            // Scrolling waits in a coroutine, while the grid is told to reposition below in this
            // same call.
            StartCoroutine(onChangeScrollbar(_nSignDay));
        }

        goGrid.GetComponent<UIGrid>().repositionNow = true;
        // If the window has a UIParticleSystemControl, its GetUIParticleSystemTypeArray and
        // SetOrder run after each rebuild.
        var comUI2D = transform.GetComponent<UIParticleSystemControl>();
        if (comUI2D != null)
        {
            comUI2D.GetUIParticleSystemTypeArray();
            comUI2D.SetOrder();
        }
    }

    /// <summary>
    /// 改变scrollbar
    /// </summary>
    /// <param name="nDays"></param>
    /// <returns></returns>
    IEnumerator onChangeScrollbar(int nDays)
    {
        // Waits 0.3 seconds before setting the value. Days 2 to 7 map as (day - 2) * 0.2, so day 5
        // gives 0.6, day 2 gives 0 like day 1, and day 7 gives 1.0 like day 8.
        yield return new WaitForSeconds(0.3f);
        float fValue = 0;
        if (nDays == 1)
        {
            fValue = 0;
        }
        else if (nDays == 8)
        {
            fValue = 1;
        }
        else
        {
            fValue = (nDays - 2) * 0.2f;
        }
        scrollbar.value = fValue;
    }

    /// <summary>
    /// 根据天数获得登录奖励数据
    /// </summary>
    /// <param name="nDays"></param>
    private LoginRewardItemInfo GetLoginRewardByDays(int nDays)
    {
        // Fixed table for days 1 to 8; any other day returns a default item with nDay 0, no
        // diamonds and a null propList.
        LoginRewardItemInfo itemInfo = new LoginRewardItemInfo();

        // One new list per call, assigned only in cases that have props; day 2 leaves propList
        // unset.
        List<PropInfo> list = new List<PropInfo>();

        switch (nDays)
        {
            case 1:
                itemInfo.nDay = nDays;
                itemInfo.nDiamond = 10;
                PropInfo info = new PropInfo();
                info.nPropID = 1;
                info.nNum = 1;
                list.Add(info);
                itemInfo.propList = list;
                // Each day's claim state comes from UserInfoMgr, and GetData relies on kCanGet
                // here to pick the day to sign.
                itemInfo.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            case 2:
                itemInfo.nDay = nDays;
                itemInfo.nDiamond = 10;
                itemInfo.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            case 3:
                itemInfo.nDay = nDays;
                itemInfo.nDiamond = 10;
                PropInfo info1 = new PropInfo();
                info1.nPropID = 2;
                info1.nNum = 2;
                list.Add(info1);
                PropInfo info2 = new PropInfo();
                info2.nPropID = 3;
                info2.nNum = 2;
                list.Add(info2);
                itemInfo.propList = list;
                itemInfo.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            case 4:
                itemInfo.nDay = nDays;
                itemInfo.nDiamond = 10;
                PropInfo info3 = new PropInfo();
                info3.nPropID = 4;
                info3.nNum = 2;
                list.Add(info3);
                itemInfo.propList = list;
                itemInfo.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            case 5:
                itemInfo.nDay = nDays;
                itemInfo.nDiamond = 0;
                PropInfo info4 = new PropInfo();
                info4.nPropID = 1;
                info4.nNum = 2;
                list.Add(info4);
                PropInfo info5 = new PropInfo();
                info5.nPropID = 3;
                info5.nNum = 2;
                list.Add(info5);
                itemInfo.propList = list;
                itemInfo.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            case 6:
                itemInfo.nDay = nDays;
                itemInfo.nDiamond = 20;
                PropInfo info6 = new PropInfo();
                info6.nPropID = 4;
                info6.nNum = 1;
                list.Add(info6);
                itemInfo.propList = list;
                itemInfo.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            case 7:
                itemInfo.nDay = nDays;
                itemInfo.nDiamond = 10;
                PropInfo info7 = new PropInfo();
                info7.nPropID = 4;
                info7.nNum = 3;
                list.Add(info7);
                itemInfo.propList = list;
                itemInfo.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            case 8:
                itemInfo.nDay = nDays;
                itemInfo.nDiamond = 0;
                PropInfo info8 = new PropInfo();
                info8.nPropID = 1;
                info8.nNum = 1;
                list.Add(info8);
                PropInfo info9 = new PropInfo();
                info9.nPropID = 2;
                info9.nNum = 1;
                list.Add(info9);
                itemInfo.propList = list;
                itemInfo.eGetType = ISingleton<UserInfoMgr>.Instance().GetSignIn(nDays);
                break;
            default:
                break;
        }

        return itemInfo;
    }
}
