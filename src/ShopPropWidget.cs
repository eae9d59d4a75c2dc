/*
 * Rebuilds the prop shop grid on every enable, adding one ShopPropItem per PropType value, each
 * selling one unit for 10 diamonds; AddListener and RemoveListener only flip their flag.
 */
using UnityEngine;
public class ShopPropWidget:MonoBehaviour
{
    public GameObject goRoot;
    public GameObject goGrid;
    public GameObject goItem;
    public UIScrollView scrollView;  
    private bool _bInitListener;

    #region 初始化和消亡
    void Start()
    {
        UIPanel panel = goRoot.transform.GetComponent<UIPanel>();
        if (panel != null)
        {
            // This keeps the scroll view drawing one depth above the root panel when goRoot has a
            // UIPanel.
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
    }
    void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }
        _bInitListener = false;
    }
    #endregion
    #region
    void CreateItem()
    {
        NGUITools.DestroyChildren(goGrid.transform);
        // There is one entry per value of PropType, in the order Enum.GetValues returns, so a new
        // enum member also appears here.
        foreach (var item in System.Enum.GetValues(typeof(PropType)))
        {
            GameObject itemShopProp = NGUITools.AddChild(goGrid, goItem);
            if (itemShopProp!=null)
            {
                ShopPropItem shopProp =  itemShopProp.GetComponent<ShopPropItem>();
                if (shopProp!=null)
                {
                    PropItemInfo info = new PropItemInfo();
                    info.propType = (PropType)item;
                    info.nNum = 1;
                    info.fCost = 10;
                    shopProp.SetData(info);
                }
            }
        }
        // The grid lays out the new items on its next update.
        goGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    #endregion
}
