/*
 * The reward popup. On opening it takes the rewards handed to GetPanelMgr, credits each one to
 * UserInfoMgr (diamonds, power, keys, props; an album picture unlocks, or turns into diamonds
 * when already unlocked; fragments of an owned hero turn into diamonds, those of another are kept
 * for it) and lists them, one cloned item each under goGrid. Closing it runs the callback that
 * came with the rewards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Relies on GetPanelMgr holding the reward list and callback before the window is enabled, since
/// both are read only in OnEnable.
/// </summary>
public class GetPanel : BaseWindow
{
    public UIButton btnClose;
    public UISprite sprTitle;
    public GameObject goGrid;
    // 条目模板：子节点labNum显示数量，道具/碎片/图片的模板还有子节点sprIcon
    public GameObject goDiamondItem;
    public GameObject goPowerItem;
    public GameObject goKeyItem;
    public GameObject goPropItem;
    public UILabel labFragmentTips;
    public UILabel labAlbumTips;

    /// <summary>
    /// Taken from GetPanelMgr at each opening, so a later ShowGetPanel call cannot swap the
    /// callback of the popup already showing.
    /// </summary>
    private Action _callback;
    /// <summary>
    /// Guards the close-button listener so repeated enables register it once and disables remove it
    /// once.
    /// </summary>
    private bool _bInitListener;

    void OnEnable()
    {
        AddListener();
        _callback = ISingleton<GetPanelMgr>.Instance().Callback;
        InitUI(ISingleton<GetPanelMgr>.Instance().ListGetInfo);
    }

    void OnDisable()
    {
        RemoveListener();
        if (_callback != null)
        {
            // Cleared before the call, so the callback runs at most once per opening, even if it
            // closes or reopens this window.
            Action callback = _callback;
            _callback = null;
            callback();
        }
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
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_GET_PANEL, true, true);
    }

    private void InitUI(List<GetInfo> list)
    {
        UserInfoMgr userInfo = ISingleton<UserInfoMgr>.Instance();
        LocalizationMgr localization = ISingleton<LocalizationMgr>.Instance();
        sprTitle.spriteName = localization.GetString("GetPanel_TitleText");
        // Removes the items cloned at an earlier opening before the new rewards are listed.
        NGUITools.DestroyChildren(goGrid.transform);

        int nFragmentToDiamond = 0;
        int nAlbumToDiamond = 0;
        // A null list lists nothing, and both conversion tips end hidden with zero.
        for (int i = 0; list != null && i < list.Count; i++)
        {
            GetInfo info = list[i];
            GameObject goItem = null;
            string strIcon = null;
            switch (info.eType)
            {
                case GetPropType.kDiamond:
                    userInfo.Diamond += info.nNum;
                    goItem = goDiamondItem;
                    break;
                case GetPropType.kPower:
                    userInfo.Power += info.nNum;
                    goItem = goPowerItem;
                    break;
                case GetPropType.kKey:
                    userInfo.Key += info.nNum;
                    goItem = goKeyItem;
                    break;
                case GetPropType.kCover:
                case GetPropType.kMagnet:
                case GetPropType.kRevive:
                case GetPropType.kInvincible:
                    // GetPropID maps the four prop rewards to their PropType; the number doubles
                    // as the icon suffix, e.g. "prop_" plus that id.
                    int nPropID = (int)GetPropID(info.eType);
                    PropInfo propInfo = userInfo.GetPropInfo(nPropID);
                    propInfo.nNum += info.nNum;
                    // The raised count is written back through SetPropInfo rather than left only
                    // on the fetched value.
                    userInfo.SetPropInfo(nPropID, propInfo);
                    goItem = goPropItem;
                    strIcon = "prop_" + nPropID;
                    break;
                case GetPropType.kFragment:
                    int nHeroID = 0;
                    // An unparsable strParam leaves the hero id 0; when no hero config is found
                    // the break leaves goItem null, so the reward is neither credited nor shown.
                    int.TryParse(info.strParam, out nHeroID);
                    SelectHeroConfig shc = ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigByHeroID(nHeroID);
                    if (shc == null)
                        break;
                    // 已拥有的英雄，碎片转成钻石
                    HeroOwnInfo hoi = userInfo.GetHeroOwnInfo(nHeroID);
                    if (hoi.bGet)
                    {
                        // Example: 5 fragments with FragmentToDiamond 2 add 10 here; the sum is
                        // credited once after the loop.
                        nFragmentToDiamond += info.nNum * userInfo.FragmentToDiamond;
                    }
                    else
                    {
                        hoi.nFragmentNum += info.nNum;
                        userInfo.SetHeroOwnInfo(nHeroID, hoi);
                    }
                    goItem = goPropItem;
                    strIcon = shc.strHeroIcon;
                    break;
                case GetPropType.kAlbum:
                    string[] str = info.strParam.Split(',');
                    // strParam "2,5" gives chapter 2, album 5 and icon "Album2_5"; any other
                    // number of parts, including an empty strParam, skips the reward entirely.
                    if (str.Length != 2)
                        break;
                    int nChapter = 0;
                    int nAlbum = 0;
                    int.TryParse(str[0], out nChapter);
                    int.TryParse(str[1], out nAlbum);
                    // 已获得的图片转成钻石
                    if (userInfo.GetAlbumState(nChapter, nAlbum).bUnlock)
                    {
                        nAlbumToDiamond += info.nNum * userInfo.AlbumToDiamond;
                    }
                    else
                    {
                        // Unlocking ignores nNum; only the diamond conversion above multiplies by
                        // it.
                        userInfo.SetAlbumState(nChapter, nAlbum, true);
                    }
                    goItem = goPropItem;
                    strIcon = string.Concat("Album", nChapter, "_", nAlbum);
                    break;
            }

            if (goItem == null)
                continue;
            GameObject goNew = NGUITools.AddChild(goGrid, goItem);
            goNew.transform.FindChild("labNum").GetComponent<UILabel>().text = localization.GetString("GetPanel_GetNum", info.nNum);
            // Diamond, power and key rewards leave strIcon null, so their templates are never
            // searched for sprIcon.
            if (strIcon != null)
            {
                goNew.transform.FindChild("sprIcon").GetComponent<UISprite>().spriteName = strIcon;
            }
            // Set active after filling, so the clone shows even when the template itself is kept
            // inactive.
            goNew.SetActive(true);
        }

        // Both conversions are summed and credited in one step, after every reward has been
        // handled.
        if (nFragmentToDiamond + nAlbumToDiamond > 0)
        {
            userInfo.Diamond += nFragmentToDiamond + nAlbumToDiamond;
        }
        labFragmentTips.gameObject.SetActive(nFragmentToDiamond > 0);
        // The text is filled even when the label is hidden, so it never keeps a count from an
        // earlier opening.
        labFragmentTips.text = localization.GetString("GetPanel_FragmentTips", nFragmentToDiamond);
        labAlbumTips.gameObject.SetActive(nAlbumToDiamond > 0);
        labAlbumTips.text = localization.GetString("GetPanel_AlbumTips", nAlbumToDiamond);

        UIGrid grid = goGrid.GetComponent<UIGrid>();
        if (grid != null)
        {
            // Asks the grid to lay out the newly added children; without a UIGrid the clones keep
            // the template's position.
            grid.repositionNow = true;
        }
    }

    private PropType GetPropID(GetPropType type)
    {
        switch (type)
        {
            case GetPropType.kMagnet:
                return PropType.kMagnet;
            case GetPropType.kRevive:
                return PropType.kRevive;
            case GetPropType.kInvincible:
                return PropType.kInvincible;
            // Every value other than the three named ones, kCover included, maps to
            // PropType.kCover; InitUI calls it only for the four prop rewards.
            default:
                return PropType.kCover;
        }
    }
}
