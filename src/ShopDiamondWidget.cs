/*
 * Fills a scrollable grid with one purchase item per diamond offer from BuyDiamondConfigMgr, and
 * rebuilds the whole list each time the widget is enabled. Each config's fields are copied into a
 * new BuyDiamondItemInfo and handed to the BuyDiamondItem component of a cloned template. The
 * Previous and Next buttons step the scrollbar. Start raises the scroll view's panel above the
 * root panel.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShopDiamondWidget:MonoBehaviour
{
    public GameObject goRoot;
    public GameObject goGrid;
    public GameObject goItem;
    public UIButton   btnPrevious;
    public UIButton   btnNext;
    public UIScrollView scrollView;
    public UIScrollBar  scrollbar;

    private EventDelegate _edClickPrevious;
    private EventDelegate _edClickNext;
    private bool _bInitListener;
    #region 初始化与消亡
    void Awake()
    {
        InitData();
    }
    void Start()
    {
        UIPanel panel = goRoot.transform.GetComponent<UIPanel>();
        if (panel != null)
        {
            // The scroll view's panel goes one depth above the root's panel so the scrolled items
            // draw over it. If goRoot has no UIPanel, the depth is left as it is.
            scrollView.panel.depth = panel.depth + 1;
        }
    }
    void OnEnable()
    {
        AddListener();
        GetData();
    }
    void OnDisable()
    {
        RemoveListener();
    }
    void InitData()
    {
        _edClickPrevious = new EventDelegate(OnClickPrevious);
        _edClickNext = new EventDelegate(OnClickNext);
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
        EventDelegate.Add(btnPrevious.onClick, _edClickPrevious);
        EventDelegate.Add(btnNext.onClick, _edClickNext);
    }
    void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }
        _bInitListener = false;
        EventDelegate.Remove(btnPrevious.onClick, _edClickPrevious);
        EventDelegate.Remove(btnNext.onClick, _edClickNext);
    }
    #endregion
    #region 按钮回调
    void OnClickPrevious()
    {
        // Each press moves a tenth of the scrollbar's 0 to 1 range, so ten presses cross the whole
        // list.
        scrollbar.value -= 0.1f;
    }
    void OnClickNext()
    {
        scrollbar.value += 0.1f;
    }
    #endregion
    #region 
    void GetData()
    {
         // Old items are removed first so that repeated enables do not pile up duplicate entries.
         NGUITools.DestroyChildren(goGrid.transform);
        Dictionary<int,BuyDiamondConfig> dict = ISingleton<BuyDiamondConfigMgr>.Instance().GetBuyDiamondConfigDict();
        foreach (var item in dict)
        {
            BuyDiamondConfig data = item.Value;
            BuyDiamondItemInfo itemInfo = new BuyDiamondItemInfo();
            itemInfo.nID = data.nID;
            itemInfo.nGive=data.nGive;
            itemInfo.fCost=data.fCost;
            itemInfo.nNum = data.nNum;
            itemInfo.strImage=data.strImage;
            itemInfo.fGivePercent=data.fGivePercent;
            GameObject buyDiamondStallItemObject = NGUITools.AddChild(goGrid, goItem);
            if (buyDiamondStallItemObject != null)
            {
                BuyDiamondItem buyDiamondStallItem = buyDiamondStallItemObject.GetComponent<BuyDiamondItem>();
                if (buyDiamondStallItem != null)
                {
                    buyDiamondStallItem.SetData(itemInfo);
                }
            }
        }
        // The scroll returns to the start, and the grid is asked to lay out the new children on
        // its next update.
        scrollbar.value = 0f;
        goGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    #endregion
}
