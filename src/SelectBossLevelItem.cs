/*
 * Shows one boss-level button on the level-select screen and starts that level when tapped.
 * SetData stores a SelectBossLevelItemInfo. It then sets the label font and lock icon from the
 * unlock flag and starts or stops a bouncing "new" marker. The click handler later reads the
 * stored chapter and level ids, so SetData must run before any click. Listeners are attached on
 * enable and detached on disable, and drags on the slider button are rebroadcast through
 * Messenger.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class SelectBossLevelItem : MonoBehaviour
{
    public UIButton btnSelectLevel;
    public UILabel labLevel;
    public UISprite sprFlag;
    public UISprite sprBoss;
    public GameObject goLock;
    public UIButton btnSlider;
    public List<UIFont> listFont;
	public UISprite sprNew;

    private SelectBossLevelItemInfo _itemInfo;
    /// <summary>
    /// Guards AddListener and RemoveListener so each subscription is made once and undone once,
    /// even if enable or disable runs repeatedly.
    /// </summary>
    private bool _bInitListener = false;
    
    //------------------------------------------------- methods
    //unity method
    void Awake()
    {
    }
    void OnEnable()
    {
        AddListener();
    }
    void OnDisable()
    {
        RemoveListener();
    }

    //listener
    void AddListener()
    {
        if( _bInitListener == true )
            return;

        _bInitListener = true;

        UtilityFunction.AddButtonClickListener(btnSelectLevel, OnClickBtnSelectLevel, "effect_select_level_btn");
        UIEventListener.Get(btnSlider.gameObject).onDragStart += OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlider.gameObject).onDragEnd += OnClickBtnSlideDragEnd;

    }
    void RemoveListener()
    {
        if( _bInitListener == false )
            return;


        _bInitListener = false;

        UtilityFunction.RemoveButtonClickListener(btnSelectLevel);
        UIEventListener.Get(btnSlider.gameObject).onDragStart -= OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlider.gameObject).onDragEnd -= OnClickBtnSlideDragEnd;

    }

    /// <summary>
    /// Entering costs one key. With zero or fewer keys the buy-key panel opens instead. Otherwise
    /// the key is spent before the level loads, and the select, main-menu and guide windows close.
    /// </summary>
    void OnClickBtnSelectLevel(GameObject go)
    {
        // 更换关卡条件
        if (ISingleton<UserInfoMgr>.Instance().Key <= 0)
        {
            ISingleton<BuyKeyPanelMgr>.Instance().ShowBuyKeyPanel();
        }
        else
        {
            ISingleton<UserInfoMgr>.Instance().Key -= 1;

            ISingleton<GameControl>.Instance().LoadLevel(_itemInfo.nChapterID, _itemInfo.nLevelID);
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL);
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_MAINMENU_PANEL);
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL);

            if (SDKController.GetSingleton().bEnableKTPlay == true)
            {
                ISingleton<ShowKTPlayPanelMgr>.Instance().HideKTPlayButton();
            }
        }
    }

    //other
    public void SetData(SelectBossLevelItemInfo info)
    {
        if (info == null)
        {
            Logger.e("SelectLevelItem's setData's info is null");
            return;
        }

        _itemInfo = info;

        //是否解锁
        labLevel.bitmapFont = info.bUnlock ? listFont[0] : listFont[1];
        labLevel.text = info.strLevelNum.ToString();
        btnSelectLevel.isEnabled = info.bUnlock;
        goLock.SetActive(!info.bUnlock);

        // Activating here also fires OnEnable if the item was inactive, which attaches the click
        // and drag listeners.
        gameObject.SetActive(true);

        if (ISingleton<UserInfoMgr>.Instance().IsNewestBossLevel(info.nLevelID) == true)
        {
            PlayNewLevelTween();
        }
        else
        {
            // Rewinding before killing returns the marker to its resting position, so a tween
            // stopped mid-bounce doesn't leave it offset.
            sprNew.transform.DORewind();
            sprNew.transform.DOKill();
            sprNew.gameObject.SetActive(false);
        }
    }

    void OnClickBtnSlideDragStart(GameObject go)
    {
        Messenger.Broadcast<GameObject>(UIEventType.EN_UI_DRAG_START, go);
    }

    void OnClickBtnSlideDragEnd(GameObject go)
    {
        Messenger.Broadcast<GameObject>(UIEventType.EN_UI_DRAG_END, go);
    }

    void PlayNewLevelTween()
    {
        sprNew.gameObject.SetActive(true);
        sprNew.transform.DORewind();
        sprNew.transform.DOKill();
        // Moves the marker's local y toward 80 over one second and back again; -1 makes the yoyo
        // repeat until the tween is killed.
        sprNew.transform.DOLocalMoveY(80f, 1f).SetLoops(-1, LoopType.Yoyo);
    }
}

/// <summary>
/// Plain data for one boss item. This file reads only strLevelNum, bUnlock, nLevelID and
/// nChapterID.
/// </summary>
public class SelectBossLevelItemInfo
{
    public string strLevelNum = string.Empty;
    public bool bUnlock;
    public bool bPassed;
    public int nLevelID;
    public int nChapterID;
    public int nPosX;
    public int nPosY;
    public int nStarNum;
}
