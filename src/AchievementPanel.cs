/*
 * Lists every configured achievement as rows in a grid and shows them ten per page like a book.
 * Each enable rebuilds the list from config and saved claim states, sorts it, destroys the old
 * rows and creates one row per entry. It then shows only the rows on the current page. Page
 * buttons and horizontal swipes, from the panel's slide button or re-broadcast by rows, wrap
 * around the page range and replay a page-turn effect. A back-to-main-scene message fades this
 * panel out while the main scene panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class AchievementPanel : BaseWindow
{
    public GameObject goGrid;
    public GameObject goItem;
    public GameObject goBookEffect;
    public UIButton btnPrevious;
    public UIButton btnNext;
    public UIButton btnSlide;
    public UIWidget widgetAlphaAnimContainer;

    private List<AchievementItemInfo> _listAchievementItemInfo = null;
    private bool _bInitListener = false;
    /// <summary>
    /// Starts at 1 and is never reset by GetData, so reopening the panel keeps the last viewed
    /// page.
    /// </summary>
    private int _nCurrPage = 1;
    private int _nPageSize = 10;
    /// <summary>
    /// Set in GetData as the ceiling of the entry count over _nPageSize. It is 0 when there are no
    /// entries.
    /// </summary>
    private int _nMaxPage = 1;
    public GameObject goMask;

    private Vector2 _v2SlideStart = Vector2.zero;
    private Vector2 _v2SlideEnd = Vector2.zero;


    void Awake()
    {
        InitData();
    }

    
	void OnEnable () 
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
        
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;
        _bInitListener = true;

        UtilityFunction.AddButtonClickListener(btnNext, OnClickBtnNext, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnPrevious, OnClickBtnPrevious, "effect_click_btn");

        UIEventListener.Get(btnSlide.gameObject).onDragStart += OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlide.gameObject).onDragEnd += OnClickBtnSlideDragEnd;
        // Row drags arrive as messages and go to the same swipe handlers as the panel's own slide
        // button.
        Messenger.AddListener<GameObject>(OnClickBtnSlideDragStart, UIEventType.EN_UI_DRAG_START);
        Messenger.AddListener<GameObject>(OnClickBtnSlideDragEnd, UIEventType.EN_UI_DRAG_END);
        Messenger.AddListener(OnBackMainScene, UIEventType.EN_UI_BACK_MAINSCENE);
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;
        _bInitListener = false;

        UtilityFunction.RemoveButtonClickListener(btnNext);
        UtilityFunction.RemoveButtonClickListener(btnPrevious);

        UIEventListener.Get(btnSlide.gameObject).onDragStart -= OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlide.gameObject).onDragEnd -= OnClickBtnSlideDragEnd;
        Messenger.RemoveListener<GameObject>(OnClickBtnSlideDragStart, UIEventType.EN_UI_DRAG_START);
        Messenger.RemoveListener<GameObject>(OnClickBtnSlideDragEnd, UIEventType.EN_UI_DRAG_END);
        Messenger.RemoveListener(OnBackMainScene, UIEventType.EN_UI_BACK_MAINSCENE);
    }

    public void GetData()
    {
        // Rebuilt from scratch on every enable, so claim states saved since the last opening are
        // picked up.
        _listAchievementItemInfo = new List<AchievementItemInfo>();

        Dictionary<int, AchievementConfig> dicAchievement = ISingleton<AchievementConfigMgr>.Instance().GetAchievementConfig();
        foreach (KeyValuePair<int, AchievementConfig> kvp in dicAchievement)
        {
            AchievementConfig config = kvp.Value;
            AchievementItemInfo info = new AchievementItemInfo();
            info.eState = ISingleton<UserInfoMgr>.Instance().GetAchievementState(config.nID);
            info.nDiamond = config.nDiamond;
            info.nID = config.nID;
            info.strContent = config.strContent;
            info.strTitle = config.strTitle;
            _listAchievementItemInfo.Add(info);
        }

        _listAchievementItemInfo.Sort(Sort);

        // Divides as a float before rounding up: 23 entries give 2.3, so 3 pages, while exactly 20
        // entries give 2 pages.
        float fCount = _listAchievementItemInfo.Count * 1f / _nPageSize;
        _nMaxPage = Mathf.CeilToInt(fCount);
        CreateItem();
        RefreshItem();
    }

    void CreateItem()
    {
        NGUITools.DestroyChildren(goGrid.transform);

        for (int i = 0; i < _listAchievementItemInfo.Count; i++)
        {
            GameObject goNew = NGUITools.AddChild(goGrid, goItem);
            if (goNew == null)
                continue;
            AchievementItem achievemnetItem = goNew.GetComponent<AchievementItem>();
            if (achievemnetItem == null)
                continue;



            achievemnetItem.SetData(_listAchievementItemInfo[i]);

            // Asks the grid to lay out again on its next update rather than immediately.
            UIGrid grid = goGrid.GetComponent<UIGrid>();
            if (grid != null)
                grid.repositionNow = true;
        }
        RefreshItem();
    }

    void RefreshItem()
    {
        for (int i = 0; i < goGrid.transform.childCount; i++)
        {
            // Child i is shown only if it falls on the current page. With page 3 and size 10,
            // children 20 to 29 are visible and the rest are hidden. This relies on children being
            // in sorted list order.
            goGrid.transform.GetChild(i).gameObject.SetActive((i >= (_nCurrPage - 1) * _nPageSize && i < _nCurrPage * _nPageSize));
        }
        UIGrid grid = goGrid.GetComponent<UIGrid>();
        if (grid != null)
            grid.repositionNow = true;
    }

    void OnClickBtnPrevious(GameObject go)
    {
        _nCurrPage--;
        // Going back from page 1 wraps to the last page.
        if (_nCurrPage < 1)
            _nCurrPage = _nMaxPage;
        RefreshItem();

        // Turning the effect off and on restarts it. A 180° Y rotation mirrors it for a backward
        // turn.
        goBookEffect.SetActive(false);
        goBookEffect.SetActive(true);
        goBookEffect.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
    }

    void OnClickBtnNext(GameObject go)
    {
        _nCurrPage++;
        // Going forward past the last page wraps to page 1.
        if (_nCurrPage > _nMaxPage)
            _nCurrPage = 1;
        RefreshItem();

        goBookEffect.SetActive(false);
        goBookEffect.SetActive(true);
        goBookEffect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Orders entries by the underlying value of eState, then by ascending nID. Equal state and ID
    /// compare as 0.
    /// </summary>
    int Sort(AchievementItemInfo a, AchievementItemInfo b)
    {
        if (a.eState < b.eState)
        {
            return -1;
        }
        else if (a.eState == b.eState)
        {
            if (a.nID < b.nID)
            {
                return -1;
            }
            else if (a.nID == b.nID)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 1;
        }
    }

    void OnClickBtnSlideDragStart(GameObject go)
    {
        _v2SlideStart = Input.mousePosition;
    }

    void OnClickBtnSlideDragEnd(GameObject go)
    {
        _v2SlideEnd = Input.mousePosition;
        // A rightward drag (positive x change) goes back a page and a leftward drag goes forward.
        // No x change does nothing. Only x counts, so a mostly vertical drag still turns the page
        // if x moved at all.
        Vector2 v2Dir = _v2SlideEnd - _v2SlideStart;
        if (v2Dir.x > 0f)
        {
            OnClickBtnPrevious(go);
        }
        else if(v2Dir.x<0f)
        {
            OnClickBtnNext(go);
        }
    }
    /// <summary>
    /// Shows goMask, stops this panel's UI particles, and fades widgetAlphaAnimContainer from 1 to
    /// 0 over 0.5 s with a DOTween float tween. It also sets the panel depth to 1.
    /// </summary>
    private void BookCloseAnimStart()
    {
        goMask.SetActive(true);
        UIParticleSystemControl controller = this.transform.GetComponent<UIParticleSystemControl>();
        if(controller!=null)
        {
            controller.CloseAllUIParticle();
        }
        DOTween.To((a) =>
        {
            widgetAlphaAnimContainer.alpha = a;
        }, 1f, 0f, 0.5f);
        UIPanel panel = this.transform.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = 1;
        }
    }
    /// <summary>
    /// Starts showing the main scene panel, with no callback, before this panel's fade-out begins.
    /// </summary>
    private void OnBackMainScene()
    {
        ISingleton<MainScenePanelMgr>.Instance().ShowMainScenePanelWithAlphaAnimWithBook(null);
        BookCloseAnimStart();
    }
}
