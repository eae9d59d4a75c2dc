/*
 * Builds the hero shop list each time the widget is enabled. Every SelectHeroConfig with a
 * positive price becomes a ShopHeroItem cloned from goItem, filled with the config's fields and
 * the hero's ability list. Previous and Next step the scrollbar by a tenth of its range. Start
 * lifts the scroll view's panel one depth above the root panel.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShopHeroWidget:MonoBehaviour
{
    public GameObject goRoot;
    public GameObject goGrid;
    public GameObject goItem;
    public UIScrollBar scrollbar;
    public UIScrollView scrollView;
    public UIButton     btnPrevious;          //上一个
    public UIButton     btnNext;              //下一个
    private bool _bInitListener;
    #region 初始化与消亡
    void Start()
    {
        UIPanel panel = goRoot.transform.GetComponent<UIPanel>();
        if (panel != null)
        {
            scrollView.panel.depth = panel.depth + 1;
        }
    }
    void OnEnable()
    {
        AddListener();
        CreateItem();
    }
    void OnDisable()
    {
        RemoveListener();
    }
    #endregion
    #region 监听
    void AddListener()
    {
        if (_bInitListener)
        {
            return;
        }
        _bInitListener = true;
        // UIEventListener uses +=, so without the _bInitListener guard a second AddListener would
        // make each click step twice.
        UIEventListener.Get(btnNext.gameObject).onClick += OnClickNext;
        UIEventListener.Get(btnPrevious.gameObject).onClick += OnClickPrevious;
    }
    void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }
        _bInitListener = false;
        UIEventListener.Get(btnNext.gameObject).onClick -= OnClickNext;
        UIEventListener.Get(btnPrevious.gameObject).onClick -= OnClickPrevious;
    }
    #endregion


    #region 按钮回调
    void CreateItem()
    {
        NGUITools.DestroyChildren(goGrid.transform);
        Dictionary<int,SelectHeroConfig> dict = ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigDict();
        foreach (var item in dict)
        {
            // Configs with a price of zero or less are left out, so those heroes never appear in
            // the shop.
            if (item.Value.nPrice<=0)
            {
                continue;
            }
            GameObject itemShopHero = NGUITools.AddChild(goGrid, goItem);
            if (itemShopHero != null)
            {
                ShopHeroItem shopHero = itemShopHero.GetComponent<ShopHeroItem>();
                if (shopHero != null)
                {
                    ShopHeroItemInfo data = new ShopHeroItemInfo();
                    data.nID = item.Value.nHeroID;
                    data.nPrice = item.Value.nPrice;
                    data.strHeroName = item.Value.strHeroName;
                    // Abilities are looked up by hero id here, so the detail panel can later show
                    // them from the same info object.
                    data.strDetailList = ISingleton<HeroAbilityConfigMgr>.Instance().GetHeroAbilityConfigByHeroID(item.Value.nHeroID);
                    data.strHeroIcon = item.Value.strHeroIcon;
                    data.nBuyType = item.Value.nBuyType;
                    data._eHeroType = item.Value.eHeroType;
                    shopHero.SetData(data);
                }
            }
        }
        // The scrollbar resets to the start, and the grid lays out the new items on its next
        // update.
        scrollbar.value = 0f;
        goGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    void OnClickPrevious(GameObject go)
    {
        scrollbar.value -= 0.1f;
    }
    void OnClickNext(GameObject go)
    {
        scrollbar.value += 0.1f;
    }
    #endregion
}
