/*
 * Shows an album one page at a time, building each page's picture pieces from config and paging
 * forward or back with buttons or a horizontal drag. Awake computes the page count, OnEnable and
 * OnDisable add and remove the input and message handlers, and Start draws the first page. Every
 * page change goes through InitUI, which rebuilds the grid from _nCurrPage and _nPageSize and
 * updates the page label. A back-to-main-scene message fades the panel out and lowers its panel
 * depth.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// 相册面板
public class AlbumPanel : BaseWindow
{
    public GameObject goGrid;
    public GameObject goItem9;
    public GameObject goItem12;
    public GameObject goBookEffect;

    public UIButton btnNext;        // 向右翻一页
    public UIButton btnPrevious;    // 向左翻一页
    public UIButton btnSlide;       // 滑动图片区域，用于滑动翻页

    public UILabel labPage;         // 页码数

    public List<UIAtlas> listAtlas; // 图集，方便后续替换

    public UIWidget widgetAlphaAnimContainer; // 做透明动画的容器

    public GameObject goMask;

    #region private member variables
    /// <summary>
    /// Guards AddListener and RemoveListener so handlers are subscribed at most once across
    /// repeated enable and disable cycles, and are removed only if they were added.
    /// </summary>
    bool _bInitListener = false;
    int _nCurrPage = 1;     // 当前页码
    int _nMaxPage = 1;      // 总页数
    /// <summary>
    /// With a value of 1, page N shows album N, and every album index is derived from this and
    /// _nCurrPage.
    /// </summary>
    int _nPageSize = 1;     // 每页显示图片的数量
    Vector2 _v2SlideStart = Vector2.zero;  // 滑动起始位置
    Vector2 _v2SlideEnd = Vector2.zero;    // 滑动终末位置
    #endregion

    void Awake()
    {
        InitData();
    }

    void OnEnable()
    {
        AddListener();
    }

    void Start()
    {
        InitUI();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    /// <summary>
    /// 添加事件
    /// </summary>
    void AddListener()
    {
        if (_bInitListener)
        {
            return;
        }

        _bInitListener = true;

        // "下一页"按钮
        UtilityFunction.AddButtonClickListener(btnNext, OnClickBtnNext, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnPrevious, OnClickBtnPrevious, "effect_click_btn");
        UIEventListener.Get(btnSlide.gameObject).onDragStart += OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlide.gameObject).onDragEnd += OnClickBtnSlideDragEnd;
        Messenger.AddListener(OnBackMainScene, UIEventType.EN_UI_BACK_MAINSCENE);
    }

    /// <summary>
    ///  清理事件
    /// </summary>
    void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }

        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnNext);
        UtilityFunction.RemoveButtonClickListener(btnPrevious);
        UIEventListener.Get(btnSlide.gameObject).onDragStart -= OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlide.gameObject).onDragEnd -= OnClickBtnSlideDragEnd;
        Messenger.RemoveListener(OnBackMainScene, UIEventType.EN_UI_BACK_MAINSCENE);
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    void InitUI()
    {
        // 先清掉上一页的卡牌
        NGUITools.DestroyChildren(goGrid.transform);
        // goItem12 is one shared instance rather than a cloned template, so it is hidden here and
        // shown again only when the current album uses 12 pieces.
        goItem12.gameObject.SetActive(false);
        // 显示当前页码数的卡牌
        for (int i = 1; i <= _nPageSize; ++i)
        {
            // Album indexes are 1-based across the whole album: page 3 with a page size of 1 and i
            // = 1 gives (3 - 1) * 1 + 1 = 3.
            int nAlbumIndex = (_nCurrPage - 1) * _nPageSize + i;
            // The piece count picks the layout, and counts other than 9, 12 or 18 add nothing to
            // the page.
            int nAlbumPieceSize = ISingleton<AlbumConfigMgr>.Instance().GetAlbumPiece(nAlbumIndex);
            if (nAlbumPieceSize == 9)
            {
                // 图片被分割为3*3
                GameObject go = NGUITools.AddChild(goGrid, goItem9);
                if (null != go)
                {
                    AlbumItem9 albumItem = go.GetComponent<AlbumItem9>();
                    if (null != albumItem)
                    {
                        // listAtlas is read at nAlbumIndex - 1, so it needs one atlas per album,
                        // in order; album 3 uses listAtlas[2].
                        albumItem.SetData(nAlbumIndex, listAtlas[nAlbumIndex - 1]);
                    }
                }
            }
            else if (nAlbumPieceSize == 12)
            {
                // 图片被分割为3行*4列
                goItem12.gameObject.SetActive(true);
                AlbumItem12 albumItem = goItem12.GetComponent<AlbumItem12>();
                if (null != albumItem)
                {
                    albumItem.SetData(nAlbumIndex, listAtlas[nAlbumIndex - 1]);
                }
            }
            else if (nAlbumPieceSize == 18)
            {
                // 图片被分割为2个9宫格组成的左右画页
                for (int j = 1; j <= 2; ++j)
                {
                    // Two 3x3 items are cloned from the same template and both get the same album,
                    // and j == 2 marks the second one as the right-hand page.
                    GameObject go = NGUITools.AddChild(goGrid, goItem9);
                    if (null != go)
                    {
                        AlbumItem9 albumItem = go.GetComponent<AlbumItem9>();
                        if (null != albumItem)
                        {
                            albumItem.SetRightAlbum(j == 2);
                            albumItem.SetData(nAlbumIndex, listAtlas[nAlbumIndex - 1]);
                        }
                    }
                }
            }
        }

        UIGrid grid = goGrid.GetComponent<UIGrid>();
        if (null != grid)
        {
            // Makes the NGUI grid lay out the newly added children.
            grid.repositionNow = true;
        }
        
        // 页码更新
        labPage.text = _nCurrPage + "/" + _nMaxPage;
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData()
    {
        // The page count rounds up so a partial last page still counts: 7 albums with a page size
        // of 1 give 7 pages, and with a page size of 4, 7 / 4 = 1.75 rounds up to 2.
        _nMaxPage = Mathf.CeilToInt((float)ISingleton<AlbumConfigMgr>.Instance().GetAlbumCount() / (float)_nPageSize);
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    void OnClickBtnBack()
    {
        ISingleton<MainScenePanelMgr>.Instance().ShowMainScenePanel();
    }

    #region 翻页按钮事件

    /// <summary>
    /// 点击"下一页"按钮
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtnNext(GameObject go)
    {
        _nCurrPage++;
        // Paging wraps, so Next from the last page goes back to page 1.
        if (_nCurrPage > _nMaxPage)
        {
            _nCurrPage = 1;
        }
        InitUI();
        // Switching the effect off and on restarts it each time; the Y rotation of 0 here and 180
        // in OnClickBtnPrevious mirrors it to match the page direction.
        goBookEffect.SetActive(false);
        goBookEffect.SetActive(true);
        goBookEffect.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 点击"上一页"按钮
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtnPrevious(GameObject go)
    {
        _nCurrPage--;
        // Previous from page 1 wraps to the last page.
        if (_nCurrPage < 1)
        {
            _nCurrPage = _nMaxPage;
        }
        InitUI();
        goBookEffect.SetActive(false);
        goBookEffect.SetActive(true);
        goBookEffect.transform.localEulerAngles = new Vector3(0, 180, 0);
    }

    #endregion

    #region 拖动图片区域事件
    
    /// <summary>
    /// 开始拖动图片
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtnSlideDragStart(GameObject go)
    {
        // Input.mousePosition is a Vector3, and assigning it to a Vector2 keeps only x and y.
        _v2SlideStart = Input.mousePosition;
    }

    /// <summary>
    /// 拖动图片结束
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtnSlideDragEnd(GameObject go)
    {
        _v2SlideEnd = Input.mousePosition;
        // Only the horizontal part decides: a drag to the right (positive x) goes to the previous
        // page, a drag to the left goes to the next page, and a zero x distance changes nothing.
        Vector2 v2SlideDistance = _v2SlideEnd - _v2SlideStart;
        // 暂时以水平方向的滑动为准
        if (v2SlideDistance.x > 0)
        {
            OnClickBtnPrevious(null);
        }
        else if (v2SlideDistance.x < 0)
        {
            OnClickBtnNext(null);
        }
    }

    #endregion

    #region 相册出自
    
    void BookCloseAnimStart()
    {
        // In order, the mask is shown, the UI particles are closed, the content fades from alpha 1
        // to 0 over 0.5 seconds, and the panel depth is set to 1.
        this.goMask.SetActive(true);
        UIParticleSystemControl uiParticle = this.transform.GetComponent<UIParticleSystemControl>();
        if (null != uiParticle)
        {
            uiParticle.CloseAllUIParticle();
        }
        DOTween.To(a => 
        {
            this.widgetAlphaAnimContainer.alpha = a;  // 透明
        }, 1, 0, 0.5f);
        UIPanel uiPanel = this.transform.GetComponent<UIPanel>();
        if (null != uiPanel)
        {
            uiPanel.depth = 1;
        }
    }

    #endregion

    #region 事件处理

    /// <summary>
    /// 处理主界面事件
    /// </summary>
    void OnBackMainScene()
    {
        // Runs on the EN_UI_BACK_MAINSCENE message registered in AddListener; the main scene panel
        // is shown before this panel starts its own close animation.
        ISingleton<MainScenePanelMgr>.Instance().ShowMainScenePanelWithAlphaAnimWithBook(null);
        BookCloseAnimStart();
    }
    #endregion    
}
