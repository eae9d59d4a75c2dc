/*
 * Builds and handles one level button on the level-select panel. SetData stores a
 * SelectLevelItemInfo and picks the look for the level type: numbered, boss, or feeder/battle
 * icon. It also lays out and fills the star slots, shows or hides the bouncing "new" marker, and
 * then works out which path lines from this level to draw. A click reads the stored info to spend
 * one power and load the level, or to offer the chapter unlock, so SetData must run first.
 * Listeners are attached on enable and detached on disable behind a flag, and slider drags are
 * rebroadcast through Messenger.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 供 SelectLevelPanel 使用
/// 每一个选关button
/// </summary>
public class SelectLevelItem : MonoBehaviour
{
    public UIButton btnSelectLevel;
    public UILabel labLevel;
    public UISprite sprFlag;
    public GameObject goBoss;
    public UIButton btnSlider;
    public List<UIFont> listFont;
    public UISprite sprNew;
    public GameObject itemPoint;

    public UISprite sprFeederLevel;
    public GameObject goLevelNumBg;

    /// <summary>
    /// setStarActive places index 0 on the left and index 2 on the right, with index 1 as the
    /// middle slot. UpdateStarUI toggles only sprStarArray, so the sprUnStarArray sprites stay
    /// visible underneath as empty slots.
    /// </summary>
    public UISprite[] sprStarArray = new UISprite[3];
    public UISprite[] sprUnStarArray = new UISprite[3];

    private SelectLevelItemInfo _itemInfo;
    /// <summary>
    /// Keeps AddListener and RemoveListener balanced so no handler is subscribed twice.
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
    /// Entry costs one power for a level in an unlocked chapter, or for any level of chapter 2 even
    /// while that chapter is locked. With zero or less power the buy-power panel opens instead. Any
    /// other locked chapter opens the unlock panel with that chapter's star and diamond costs.
    /// </summary>
    void OnClickBtnSelectLevel(GameObject go)
    {
        UserInfoMgr userInfoMgr = ISingleton<UserInfoMgr>.Instance();

        if (ISingleton<UserInfoMgr>.Instance().GetChapterState(_itemInfo.nChapterID))
        {
            // 体力没有
            if (ISingleton<UserInfoMgr>.Instance().Power <= 0)
            {
                ISingleton<BuyPowerPanelMgr>.Instance().ShowBuyPowerPanel();
            }
            else
            {
                ISingleton<UserInfoMgr>.Instance().Power -= 1;
                // The SDK call receives the power left after the spend, so starting from 5 it
                // reports 1 spent and 4 remaining.
                SDKController.GetSingleton().LostPowerDataEye("进入关卡", 1, ISingleton<UserInfoMgr>.Instance().Power);

                ISingleton<GameControl>.Instance().LoadLevel(_itemInfo.nChapterID, _itemInfo.nLevelID);
                // 菜单栏、英雄界面和新手引导面板销毁后重建：引导移进面板的按钮不会留在外面
                ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_MAINMENU_PANEL, true, true);
                ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_SELECTHERO_PANEL, true, true);
                ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL);
                // The flag is cleared first so an earlier feeder run doesn't carry over; only
                // feeder and feeder-docking levels set it back to true.
                ISingleton<UserInfoMgr>.Instance().bCurFeederLevel = false;
                if (_itemInfo.eType == LevelType.kFeeder
                     || _itemInfo.eType == LevelType.kFeederDocking)
                {
                    ISingleton<UserInfoMgr>.Instance().bCurFeederLevel = true;
                }

                ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL, true, true);
                if (SDKController.GetSingleton().bEnableKTPlay == true)
                {
                    ISingleton<ShowKTPlayPanelMgr>.Instance().HideKTPlayButton();
                }
            }
        }
        else if (userInfoMgr.GetChapterState(_itemInfo.nChapterID) == false)
        {
            // For chapter 2 while locked, the entry path is repeated, but the main-menu,
            // select-level and guide windows close with default arguments and the hero-select
            // window is not closed.
            if (_itemInfo.nChapterID == 2)
            {
                // 体力没有
                if (ISingleton<UserInfoMgr>.Instance().Power <= 0)
                {
                    ISingleton<BuyPowerPanelMgr>.Instance().ShowBuyPowerPanel();
                }
                else
                {
                    ISingleton<UserInfoMgr>.Instance().Power -= 1;
                    SDKController.GetSingleton().LostPowerDataEye("进入关卡", 1, ISingleton<UserInfoMgr>.Instance().Power);

                    ISingleton<GameControl>.Instance().LoadLevel(_itemInfo.nChapterID, _itemInfo.nLevelID);
                    ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_MAINMENU_PANEL);
                    ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL);
                    ISingleton<UserInfoMgr>.Instance().bCurFeederLevel = false;
                    if (_itemInfo.eType == LevelType.kFeeder
                         || _itemInfo.eType == LevelType.kFeederDocking)
                    {
                        ISingleton<UserInfoMgr>.Instance().bCurFeederLevel = true;
                    }

                    ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL);
                    if (SDKController.GetSingleton().bEnableKTPlay == true)
                    {
                        ISingleton<ShowKTPlayPanelMgr>.Instance().HideKTPlayButton();
                    }
                }
            }
            else
            {
                ChapterConfig cc = ISingleton<ChapterConfigMgr>.Instance().GetChapterConfigByCID(_itemInfo.nChapterID);
                if (cc != null)
                {
                    string str = ISingleton<LocalizationMgr>.Instance().GetString("UnlockPanel_Content", cc.strName);
                    ISingleton<UnlockPanelMgr>.Instance().ShowUnlockPanel(cc.nCID, str, cc.nNeedStar, (int)cc.nNeedDiamond);
                }
            }
        }
    }

    //other
    public void SetData(SelectLevelItemInfo info)
    {
        if (info == null)
        {
            Logger.e("SelectLevelItem's setData's info is null");
            return;
        }

        _itemInfo = info;

        // Activating fires OnEnable for an inactive item, which attaches the listeners before any
        // click can arrive.
        gameObject.SetActive(true);

        // Starts from the numbered look. Boss items then hide the number, and the block below
        // swaps feeder and battle items to an open or closed sprite.
        sprFeederLevel.gameObject.SetActive(false);
        goLevelNumBg.SetActive(true);
        labLevel.gameObject.SetActive(info.eType != LevelType.kBoss);

        if (info.eType == LevelType.kFeeder
             || info.eType == LevelType.kFeederDocking
            || info.eType == LevelType.kBattle)
        {
            if (info.bCanPlay == true)
            {
                sprFeederLevel.spriteName = "selectlevel_feeder_open";
            }
            else
            {
                sprFeederLevel.spriteName = "selectlevel_feeder_close";
            }
            sprFeederLevel.gameObject.SetActive(true);
            goLevelNumBg.SetActive(false);
            labLevel.gameObject.SetActive(false);
            // Feeder and battle items are shrunk to 0.8 in x and y.
            transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }

        //是否显示boss
        goBoss.SetActive( info.eType == LevelType.kBoss );
        
        //是否解锁
        labLevel.text = "[b]"+info.strLevelNum.ToString()+"[-]";
        btnSelectLevel.isEnabled = info.bCanPlay;
        // Layout comes first, so UpdateStarUI only has to toggle which earned stars show over it.
        setStarActive(info.nStarNum);
        UpdateStarUI(info.nScore);

        if (ISingleton<UserInfoMgr>.Instance().IsNewestLevel(info.nLevelID) == true)
        {
            PlayNewLevelTween();
        }
        else
        {
            sprNew.transform.DORewind();
            sprNew.transform.DOKill();
            sprNew.gameObject.SetActive(false);
        }

        PlayLevelLines();
    }

    /// <summary>
    /// Lays out the star slots for a level worth 1, 2 or 3 stars. One star uses only the middle
    /// slot. Two stars sit at x -15 and 15 with no tilt. Three put the outer pair at x -31 and 24,
    /// tilted by -17 and 17 degrees. Any other count leaves the slots as they were.
    /// </summary>
    void setStarActive(int nStarNum)
    {
        switch(nStarNum)
        {
            case 1:
                {
                    sprStarArray[1].gameObject.SetActive(true);
                    sprUnStarArray[1].gameObject.SetActive(true);
                    sprStarArray[0].gameObject.SetActive(false);
                    sprUnStarArray[0].gameObject.SetActive(false);
                    sprStarArray[2].gameObject.SetActive(false);
                    sprUnStarArray[2].gameObject.SetActive(false);
                }
                break;
            case 2:
                {
                    sprStarArray[1].gameObject.SetActive(false);
                    sprUnStarArray[1].gameObject.SetActive(false);
                    sprStarArray[0].gameObject.SetActive(true);
                    sprUnStarArray[0].gameObject.SetActive(true);
                    sprStarArray[2].gameObject.SetActive(true);
                    sprUnStarArray[2].gameObject.SetActive(true);

                    sprStarArray[0].transform.localPosition = new Vector3(-15f, 14f, 0f);
                    sprStarArray[0].transform.localRotation = Quaternion.Euler(Vector3.zero);
                    sprUnStarArray[0].transform.localPosition = new Vector3(-15f, 14f, 0f);
                    sprUnStarArray[0].transform.localRotation = Quaternion.Euler(Vector3.zero);
                    sprStarArray[2].transform.localPosition = new Vector3(15f, 14f, 0f);
                    sprStarArray[2].transform.localRotation = Quaternion.Euler(Vector3.zero);
                    sprUnStarArray[2].transform.localPosition = new Vector3(15f, 14f, 0f);
                    sprUnStarArray[2].transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
                break;
            case 3:
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        sprStarArray[i].gameObject.SetActive(true);
                        sprUnStarArray[i].gameObject.SetActive(true);
                    }
                    
                    sprStarArray[0].transform.localPosition = new Vector3(-31f, 14f, 0f);
                    sprStarArray[0].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -17f));
                    sprUnStarArray[0].transform.localPosition = new Vector3(-31f, 14f, 0f);
                    sprUnStarArray[0].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -17f));
                    sprStarArray[2].transform.localPosition = new Vector3(24f, 14f, 0f);
                    sprStarArray[2].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 17f));
                    sprUnStarArray[2].transform.localPosition = new Vector3(24f, 14f, 0f);
                    sprUnStarArray[2].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 17f));
                }
                break;
        }
    }

    /// <summary>
    /// Lights earned stars within the layout chosen by setStarActive. With nStarNum 2 and nScore 1,
    /// only the left star shows. For any count other than 1 or 2, star i shows when i &lt; nScore,
    /// so a score of 2 lights slots 0 and 1.
    /// </summary>
    private void UpdateStarUI(int nScore)
    {
        if (_itemInfo.nStarNum == 1)
        {
            sprStarArray[1].gameObject.SetActive(1 == nScore);
        }
        else if (_itemInfo.nStarNum == 2)
        {
            sprStarArray[0].gameObject.SetActive(nScore >= 1);
            sprStarArray[2].gameObject.SetActive(nScore >= 2);
        }
        else
        {
            for (int i = 0; i < sprStarArray.Length; ++i)
            {
                sprStarArray[i].gameObject.SetActive(i < nScore);
            }
        }
    }
    /// <summary>
    /// Drag start and end on the slider button are forwarded, with the dragged object, to whatever
    /// listens on Messenger.
    /// </summary>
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
        // Only normal levels get the bouncing marker; for other types sprNew is not touched here.
        if (_itemInfo.eType == LevelType.kNormal)
        {
            sprNew.gameObject.SetActive(true);
            sprNew.transform.DORewind();
            sprNew.transform.DOKill();
            // Rewind then kill returns the marker to rest before a new endless one-second yoyo
            // toward local y 80.
            sprNew.transform.DOLocalMoveY(80f, 1f).SetLoops(-1, LoopType.Yoyo);
        }
	}

    /// <summary>
    /// Draws path lines leaving this level, but only once the level is passed. Lines to the next
    /// level are drawn when it is playable. They animate only when this is the player's current
    /// level and its lines are not yet recorded. Variant 0 is drawn statically once the next level
    /// is passed. Each feeder entry gets its own variant id from 1, in the dictionary's enumeration
    /// order. That variant is drawn when the feeder is playable, animated if the feeder's lines
    /// aren't recorded, and drawn statically again once the feeder is passed.
    /// </summary>
    private void PlayLevelLines()
    {
        int nCurrLevelID = ISingleton<UserInfoMgr>.Instance().CurrLevelID;
        int nNextLevelID = _itemInfo.nLevelID + 1;

        // The next id is clamped to the chapter's last level, so level 20 of a chapter ending at
        // 20 checks level 20 itself.
        if (nNextLevelID > (int)ISingleton<UserInfoMgr>.Instance().GetMaxLevelIDByCID(_itemInfo.nChapterID))
        {
            nNextLevelID = (int)ISingleton<UserInfoMgr>.Instance().GetMaxLevelIDByCID(_itemInfo.nChapterID);
        }

        Dictionary<string, int> dictFeederLevel = ISingleton<SelectLevelConfigMgr>.Instance().GetFeederLevelDict(_itemInfo.nLevelID);

        if (ISingleton<UserInfoMgr>.Instance().GetLevelPassed(_itemInfo.nLevelID))
        {
            // 到下一关
            if (ISingleton<UserInfoMgr>.Instance().GetLevelCanPlay(nNextLevelID))
            {
                Dictionary<int, List<LevelPathItemInfo>> dictLine = ISingleton<LevelLinesConfig>.Instance().GetLevelLines(_itemInfo.nLevelID);

                foreach (var line in dictLine)
                {
                    if (line.Value != null && line.Value.Count > 0)
                    {
                        PlayPathAnim(line.Value, (nCurrLevelID == _itemInfo.nLevelID) && !ISingleton<UserInfoMgr>.Instance().GetLevelLines(_itemInfo.nLevelID));
                    }
                }

            }

            // 到进料管
            if (ISingleton<UserInfoMgr>.Instance().GetLevelPassed(nNextLevelID))
            {
                List<LevelPathItemInfo> listLine = ISingleton<LevelLinesConfig>.Instance().GetLevelLines(_itemInfo.nLevelID, 0);
                if (listLine != null && listLine.Count > 0)
                {
                    PlayPathAnim(listLine, false);
                }
            }

            int nVarID = 1;
            if (dictFeederLevel != null && dictFeederLevel.Count > 0)
            {
                foreach (var feederLevelPair in dictFeederLevel)
                {
                    // 到所有进料管
                    int nNextFeederLevel = feederLevelPair.Value;
                    if (ISingleton<UserInfoMgr>.Instance().GetLevelCanPlay(nNextFeederLevel))
                    {
                        List<LevelPathItemInfo> listLine = ISingleton<LevelLinesConfig>.Instance().GetLevelLines(_itemInfo.nLevelID, nVarID);
                        if (listLine != null && listLine.Count > 0)
                        {
                            PlayPathAnim(listLine, !ISingleton<UserInfoMgr>.Instance().GetLevelLines(nNextFeederLevel));
                        }
                    }


                    // 所有进料管回到主关卡
                    if (ISingleton<UserInfoMgr>.Instance().GetLevelPassed(nNextFeederLevel))
                    {
                        List<LevelPathItemInfo> listLine = ISingleton<LevelLinesConfig>.Instance().GetLevelLines(_itemInfo.nLevelID, nVarID);
                        if (listLine != null && listLine.Count > 0)
                        {
                            PlayPathAnim(listLine, false);
                        }
                    }

                    // Advances in step with the dictionary, so the second feeder entry uses
                    // variant 2.
                    nVarID++;
                }
            }
        }
    }
    void PlayPathAnim(List<LevelPathItemInfo> listPos, bool bPlay)
    {
    }

    /// <summary>
    /// Shows one path piece after a stagger of 0.2 s plus 0.4 s per index, so index 2 appears after
    /// 1.0 s. It then calls SetLevelLines for this level, the record that PlayLevelLines checks
    /// through GetLevelLines before animating.
    /// </summary>
    IEnumerator onPathActive(GameObject obj, int Index)
    {
        yield return new WaitForSeconds(0.2f + 0.4f * Index);

        obj.SetActive(true);

        ISingleton<UserInfoMgr>.Instance().SetLevelLines(_itemInfo.nLevelID);
    }
}

/// <summary>
/// Per-button data given to SetData. eType picks the look, bCanPlay enables the button, nStarNum
/// sets the star layout and nScore how many stars are lit.
/// </summary>
public class SelectLevelItemInfo
{
    public string strLevelNum = string.Empty;
    public int nLevelID;
    public int nChapterID;
    public LevelType eType;
    public bool bCanPlay;
    public int nScore;
    public int nPosX;
    public int nPosY;
    public int nStarNum;
}
