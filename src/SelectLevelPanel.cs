/*
 * Drives the level-select screen: for the current chapter it pulls level configs, merges in the
 * player's unlock and star state, and rebuilds one grid child per level at its configured
 * position. Chapters 1–6 are normal chapters that use one item prefab; chapters above 6 are battle
 * chapters, where boss levels get their own prefab. The chapter changes through the normal and
 * battle toggles, which map between the two ranges, or through a horizontal drag on the slider
 * button, which steps and wraps the chapter stored in UserInfoMgr. SelectLevelPanelMgr.bAlphaAnim
 * decides whether the panel fades in and waits for the book-open event before starting particles
 * and the newbie guide. Listeners are added on enable and removed on disable, guarded by a flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// 关卡选择界面
public class SelectLevelPanel : BaseWindow
{
    // 选择关卡条目界面
    public UIWidget widgetSelectLevel;
    // 选择关卡LiveItem
    public GameObject goSelectLevelItem;
    // BossLiveItem
    public GameObject goSelectBossLevelItem;
    // 战斗关LiveItem
    public GameObject goSelectBattleLevelItem;
    // 选择关卡Grid
    public GameObject goSelectLevelGrid;
    // 切换层背景
    public GameObject goSelectLevelBg;
    // 屏蔽层
    public GameObject goMask;
    // 书本
    public GameObject goBookEffect;

    // 普通切换
    public UIToggle toggleNormal;
    // Boss切换
    public UIToggle toggleBattle;

    // 滑动按钮
    public UIButton btnSlider;

    // 背景图片
    public UITexture textureBg;
    /// <summary>
    /// RefreshBg indexes this list directly by chapter ID, so chapter N needs at least N+1 entries
    /// and entry 0 is only used for chapter 0.
    /// </summary>
    public List<Texture> listTextureBg;
    // 标题
    public UILabel labTitle;

    // 当前章节
    public int nCurChapter;

    // 普通关数据
    private List<SelectLevelItemInfo> _listSelectLevelItemInfo = new List<SelectLevelItemInfo>();
    // 列表数据
    private List<SelectBossLevelItemInfo> _listSelectBossLevelItemInfo = new List<SelectBossLevelItemInfo>();
    // 战斗关数据
    private List<SelectLevelItemInfo> _listSelectBattleLevelItemInfo = new List<SelectLevelItemInfo>();

    // 滑动位置
    private Vector2 _v2SlideStart = Vector2.zero;
    /// <summary>
    /// Together with _v2SlideStart, holds mouse screen positions from drag start and drag end; only
    /// the sign of their x difference is used.
    /// </summary>
    private Vector2 _v2SlideEnd = Vector2.zero;
    /// <summary>
    /// InitData restores this from UserInfoMgr and falls back to 1 when the stored ID is 0.
    /// </summary>
    private int _nCurrNormalChapterID = 1;

    // 监听
    private EventDelegate _edToggleChange = null;
    // 是否初始化监听
    private bool _bInitListener = false;

    /// <summary>
    /// Awake runs once before the first OnEnable, so the chapter is restored and a first grid is
    /// built before OnEnable rebuilds it.
    /// </summary>
    private void Awake()
    {
        InitData();
    }

    private void Start()
    {
        ISingleton<SoundManager>.Instance().PlayBackgroundAudio("music_mainscene", true);
    }

    /// <summary>
    /// Each activation re-registers listeners and rebuilds the data and grid from nCurChapter, so
    /// unlock and star values are read again from UserInfoMgr.
    /// </summary>
    private void OnEnable()
    {
        AddListener();
        InitUI();
        GetData();
        CreateItem();
    }

    /// <summary>
    /// Unregisters everything AddListener attached, so a hidden panel stops reacting to drag, book
    /// and back events.
    /// </summary>
    private void OnDisable()
    {
        RemoveListener();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        // The delegate is cached once so the same instance can be added to and later removed from
        // both toggles' onChange lists.
        _edToggleChange = new EventDelegate(OnToggleChange);

        // A stored chapter of 0 is replaced by 1 and written back, so CurrSelectChapterID and
        // nCurChapter start out equal.
        _nCurrNormalChapterID = (ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID != 0) ? ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID : 1;
        ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID = _nCurrNormalChapterID;
        this.nCurChapter = _nCurrNormalChapterID;

        GetData();
        CreateItem();
        RefreshBg(ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID);
        RefreshTitle(ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID);
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    private void AddListener()
    {
        // The flag keeps each handler registered at most once, even if AddListener runs again
        // without RemoveListener in between.
        if (_bInitListener)
        {
            return;
        }

        _bInitListener = true;

        Messenger.AddListener(OnBookAnimComplete, UIEventType.EN_UI_BOOK_ANIM_END);

        // The drag handlers are reached both through these Messenger events and through the slider
        // button's UIEventListener below.
        Messenger.AddListener<GameObject>(OnClickBtnSlideDragStart, UIEventType.EN_UI_DRAG_START);
        Messenger.AddListener<GameObject>(OnClickBtnSlideDragEnd, UIEventType.EN_UI_DRAG_END);

        Messenger.AddListener(OnBackMainScene, UIEventType.EN_UI_BACK_MAINSCENE);

        // toggle
        EventDelegate.Add(toggleNormal.onChange, _edToggleChange);
        EventDelegate.Add(toggleBattle.onChange, _edToggleChange);

        // drag
        UIEventListener.Get(btnSlider.gameObject).onDragStart += OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlider.gameObject).onDragEnd += OnClickBtnSlideDragEnd;
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    private void RemoveListener()
    {
        // Mirrors AddListener; a disable without a prior enable does nothing.
        if (!_bInitListener)
        {
            return;
        }

        _bInitListener = false;

        Messenger.RemoveListener(OnBookAnimComplete, UIEventType.EN_UI_BOOK_ANIM_END);

        Messenger.RemoveListener<GameObject>(OnClickBtnSlideDragStart, UIEventType.EN_UI_DRAG_START);
        Messenger.RemoveListener<GameObject>(OnClickBtnSlideDragEnd, UIEventType.EN_UI_DRAG_END);

        Messenger.RemoveListener(OnBackMainScene, UIEventType.EN_UI_BACK_MAINSCENE);

        // toggle
        EventDelegate.Remove(toggleNormal.onChange, _edToggleChange);
        EventDelegate.Remove(toggleBattle.onChange, _edToggleChange);

        // drag
        UIEventListener.Get(btnSlider.gameObject).onDragStart -= OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlider.gameObject).onDragEnd -= OnClickBtnSlideDragEnd;
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    private void InitUI()
    {
        // Alpha Sequence
        UIPanel uiPanel = transform.GetComponent<UIPanel>();
        // The fade-in runs only when the manager asked for the animated entry: the panel stays at
        // alpha 0 for a 1 s delay, then fades to 1 over 1 s. The level widget and the toggles stay
        // at 0 until OnBookAnimComplete fades them in.
        if (uiPanel != null && ISingleton<SelectLevelPanelMgr>.Instance().bAlphaAnim)
        {
            // 主面板Alpha
            uiPanel.alpha = 0f;
            DOTween.To(x => uiPanel.alpha = x, 0f, 1f, 1f).SetDelay(1f);

            // SelectLevel
            widgetSelectLevel.alpha = 0f;

            // 普通 / Boss Alpha
            toggleNormal.GetComponent<UISprite>().alpha = 0f;
            toggleBattle.GetComponent<UISprite>().alpha = 0f;
        }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    private void GetData()
    {
        // Chapters above 6 fill the battle list and chapters 1–6 fill the normal list. Each list
        // is cleared before it is refilled, so repeated calls don't pile up entries, and the other
        // list keeps its earlier contents.
        List<SelectLevelConfig> listSelectLevelConfig = ISingleton<SelectLevelConfigMgr>.Instance().GetSelectLevelConfigByCID(nCurChapter);
        if (nCurChapter > 6)
        {
            _listSelectBattleLevelItemInfo.Clear();
            for (int i = 0; i < listSelectLevelConfig.Count; i++)
            {
                SelectLevelConfig selectLevelConfig = listSelectLevelConfig[i];
                SelectLevelItemInfo selectLevelItemInfo = new SelectLevelItemInfo();
                selectLevelItemInfo.nLevelID = selectLevelConfig.nID;
                selectLevelItemInfo.nChapterID = selectLevelConfig.nCID;
                selectLevelItemInfo.eType = selectLevelConfig.eType;
                // Unlock state and star score come from the player's saved data; ID, type, label,
                // position and star count come from the config.
                selectLevelItemInfo.bCanPlay = ISingleton<UserInfoMgr>.Instance().GetLevelCanPlay(selectLevelConfig.nID);
                selectLevelItemInfo.strLevelNum = selectLevelConfig.strNum;
                selectLevelItemInfo.nScore = ISingleton<UserInfoMgr>.Instance().GetLevelStar(selectLevelConfig.nID);
                selectLevelItemInfo.nPosX = selectLevelConfig.nPosX;
                selectLevelItemInfo.nPosY = selectLevelConfig.nPosY;
                selectLevelItemInfo.nStarNum = selectLevelConfig.nStarNum;
                _listSelectBattleLevelItemInfo.Add(selectLevelItemInfo);
            }
        }
        else
        {
            _listSelectLevelItemInfo.Clear();
            for (int i = 0; i < listSelectLevelConfig.Count; i++)
            {
                SelectLevelConfig selectLevelConfig = listSelectLevelConfig[i];
                SelectLevelItemInfo selectLevelItemInfo = new SelectLevelItemInfo();
                selectLevelItemInfo.nLevelID = selectLevelConfig.nID;
                selectLevelItemInfo.nChapterID = selectLevelConfig.nCID;
                selectLevelItemInfo.eType = selectLevelConfig.eType;
                selectLevelItemInfo.bCanPlay = ISingleton<UserInfoMgr>.Instance().GetLevelCanPlay(selectLevelConfig.nID);
                selectLevelItemInfo.strLevelNum = selectLevelConfig.strNum;
                selectLevelItemInfo.nScore = ISingleton<UserInfoMgr>.Instance().GetLevelStar(selectLevelConfig.nID);
                selectLevelItemInfo.nPosX = selectLevelConfig.nPosX;
                selectLevelItemInfo.nPosY = selectLevelConfig.nPosY;
                selectLevelItemInfo.nStarNum = selectLevelConfig.nStarNum;
                _listSelectLevelItemInfo.Add(selectLevelItemInfo);
            }
        }

        // openFeederLevel may mark normal entries playable, so it has to run before CreateItem
        // builds the grid from them.
        openFeederLevel();

        // 粒子特效重新排序
        UIParticleSystemControl uiParticleSystemControlSelectLevelPanel = transform.GetComponent<UIParticleSystemControl>();
        if (uiParticleSystemControlSelectLevelPanel != null)
        {
            uiParticleSystemControlSelectLevelPanel.GetUIParticleSystemTypeArray();
            uiParticleSystemControlSelectLevelPanel.SetOrder();
        }
    }

    // 创建条目
    private void CreateItem()
    {
        // 销毁场景里的对象和队列
        NGUITools.DestroyChildren(goSelectLevelGrid.transform);

        // 不是boss关
        if (nCurChapter <= 6)
        {
            // Each normal level gets one goSelectLevelItem, placed at the config's (nPosX, nPosY)
            // and named "Level" plus its ID.
            for (int i = 0; i < _listSelectLevelItemInfo.Count; i++)
            {
                SelectLevelItemInfo info = _listSelectLevelItemInfo[i];
                GameObject goSelectLevelItemNew = NGUITools.AddChild(goSelectLevelGrid, goSelectLevelItem);
                goSelectLevelItemNew.name = "Level" + info.nLevelID;
                goSelectLevelItemNew.transform.localPosition = new Vector2(info.nPosX, info.nPosY);
                SelectLevelItem levelItem = goSelectLevelItemNew.GetComponent<SelectLevelItem>();
                levelItem.SetData(info);
            }
        }
        else
        {
            for (int i = 0; i < _listSelectBattleLevelItemInfo.Count; i++)
            {
                SelectLevelItemInfo info = _listSelectBattleLevelItemInfo[i];
                // In battle chapters, kBoss levels get the boss prefab with a
                // SelectBossLevelItemInfo whose bUnlock copies bCanPlay; every other level uses
                // the battle prefab with the shared SelectLevelItem data.
                if (info.eType == LevelType.kBoss)
                {
                    // Boss关用钥匙进入
                    GameObject goBossLevelItemNew = NGUITools.AddChild(goSelectLevelGrid, goSelectBossLevelItem);
                    goBossLevelItemNew.name = "Boss" + info.nLevelID;
                    goBossLevelItemNew.transform.localPosition = new Vector2(info.nPosX, info.nPosY);
                    SelectBossLevelItemInfo bossInfo = new SelectBossLevelItemInfo();
                    bossInfo.nLevelID = info.nLevelID;
                    bossInfo.nChapterID = info.nChapterID;
                    bossInfo.strLevelNum = info.strLevelNum;
                    bossInfo.bUnlock = info.bCanPlay;
                    goBossLevelItemNew.GetComponent<SelectBossLevelItem>().SetData(bossInfo);
                    // Skips the battle-item code below, so a boss level produces only one grid
                    // child.
                    continue;
                }
                GameObject goSelectLevelItemNew = NGUITools.AddChild(goSelectLevelGrid, goSelectBattleLevelItem);
                goSelectLevelItemNew.name = "Battle" + info.nLevelID;
                goSelectLevelItemNew.transform.localPosition = new Vector2(info.nPosX, info.nPosY);
                SelectLevelItem levelItem = goSelectLevelItemNew.GetComponent<SelectLevelItem>();
                levelItem.SetData(info);
            }
        }

        // Without the fade-in, nothing waits for the book animation, so particle sorting and the
        // newbie guide start as soon as the grid is built; with it, OnBookAnimComplete does both
        // after its tween.
        if (!ISingleton<SelectLevelPanelMgr>.Instance().bAlphaAnim)
        {
            // 粒子特效重新排序
            UIParticleSystemControl uiParticleSystemControlSelectLevelPanel = transform.GetComponent<UIParticleSystemControl>();
            if (uiParticleSystemControlSelectLevelPanel != null)
            {
                uiParticleSystemControlSelectLevelPanel.GetUIParticleSystemTypeArray();
                uiParticleSystemControlSelectLevelPanel.SetOrder();
            }

            // 触发新手引导相关
            ISingleton<NewbieGuideUIPanelMgr>.Instance().ShowNewbieGuideUIPanel();
        }
    }

#region BookAnim

    /// <summary>
    /// 书打开完成
    /// </summary>
    private void OnBookAnimComplete()
    {
        // 淡入
        UISprite uiNormal = toggleNormal.GetComponent<UISprite>();
        UISprite uiBoss = toggleBattle.GetComponent<UISprite>();
        // Both toggle sprites fade from 0 to 1 over 0.5 s, but only when both sprites exist; this
        // undoes the zero alpha that InitUI sets on an animated entry.
        if (uiNormal != null && uiBoss != null)
        {
            DOTween.To(a => uiNormal.alpha = a, 0f, 1f, 0.5f);
            DOTween.To(a => uiBoss.alpha = a, 0f, 1f, 0.5f);
        }

        // 打开
        DOTween.To(a => widgetSelectLevel.alpha = a, 0f, 1f, 0.5f)
            .OnComplete(() =>
            {
                // 重置深度
                UIPanel uiPanelSelectLevelPanel = transform.GetComponent<UIPanel>();
                // When the 0.5 s widget fade ends, the depth is set to 1, particles are re-sorted
                // and bAlphaAnim is cleared, so later enables and CreateItem calls take the
                // non-animated path.
                if (uiPanelSelectLevelPanel != null)
                {
                    uiPanelSelectLevelPanel.depth = 1;
                }

                // 粒子特效重新排序
                UIParticleSystemControl uiParticleSystemControlSelectLevelPanel = transform.GetComponent<UIParticleSystemControl>();
                if (uiParticleSystemControlSelectLevelPanel != null)
                {
                    uiParticleSystemControlSelectLevelPanel.GetUIParticleSystemTypeArray();
                    uiParticleSystemControlSelectLevelPanel.SetOrder();
                }

                // 初始化
                ISingleton<SelectLevelPanelMgr>.Instance().bAlphaAnim = false;

                // 触发新手引导相关
                ISingleton<NewbieGuideUIPanelMgr>.Instance().ShowNewbieGuideUIPanel();
            });
    }

    /// <summary>
    /// 书关闭动画开始
    /// </summary>
    private void BookCloseAnimStart()
    {
        // 屏蔽层
        goMask.SetActive(true);

        // 关闭所有粒子特效
        UIParticleSystemControl uiParticleSystemControlSelectLevelPanel = transform.GetComponent<UIParticleSystemControl>();
        // Particles are closed outright rather than faded, and the widget and toggles then fade
        // from 1 to 0 over 0.5 s.
        if (uiParticleSystemControlSelectLevelPanel != null)
        {
            uiParticleSystemControlSelectLevelPanel.CloseAllUIParticle();
        }

        // 淡出(容灾)
        DOTween.To(a => widgetSelectLevel.alpha = a, 1f, 0f, 0.5f);

        UISprite uiNormal = toggleNormal.GetComponent<UISprite>();
        UISprite uiBoss = toggleBattle.GetComponent<UISprite>();
        if (uiNormal != null && uiBoss != null)
        {
            DOTween.To(a => uiNormal.alpha = a, 1f, 0f, 0.5f);
            DOTween.To(a => uiBoss.alpha = a, 1f, 0f, 0.5f);
        }

        // 达到最前面
        UIPanel uiPanelSelectLevelPanel = transform.GetComponent<UIPanel>();
        if (uiPanelSelectLevelPanel != null)
        {
            // Uses the same depth value that OnBookAnimComplete sets after opening.
            uiPanelSelectLevelPanel.depth = 1;
        }
    }

#endregion BookAnim

    /// <summary>
    /// 切换Tog
    /// </summary>
    private void OnToggleChange()
    {
        // Runs for changes on either toggle, and the toggle that is now on decides the branch.
        // Going to normal maps a battle chapter back and stores it (7→1, 8→3, 9→5). Going to
        // battle maps 1–2→7, 3–4→8 and 5–6→9, but it leaves CurrSelectChapterID on the normal
        // chapter.
        if (toggleNormal.value)
        {
            if (nCurChapter > 6)
            {
                nCurChapter = getSwitchNormalChapter(nCurChapter);
                ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID = nCurChapter;
            }
            GetData();
            CreateItem();
        }
        else if (toggleBattle.value)
        {
            if (nCurChapter <= 6)
            {
                nCurChapter = getSwitchBattleChapter(nCurChapter);
            }
            GetData();
            CreateItem();

            // 引导
            if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL))
            {
                // While the newbie guide window is active, switching to battle moves the guide on
                // to its next step index.
                Messenger.Broadcast<int>(UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, ISingleton<NewbieGuideUIPanelMgr>.Instance().Index + 1);
            }
        }

        // The background uses the stored chapter, which stays on the normal chapter after a switch
        // to battle. The title uses nCurChapter, so it shows the battle chapter's name.
        RefreshBg(ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID);
        RefreshTitle(nCurChapter);
    }

    // 返回战斗关
    private int getSwitchBattleChapter(int nNormalChapter)
    {
        // Any input outside 1–6 falls back to 7.
        int nBattleChapter = 7;
        switch (nNormalChapter)
        {
            // 第一章
            case 1:
            case 2:
            {
                nBattleChapter = 7;
                break;
            }
            // 第二章
            case 3:
            case 4:
            {
                nBattleChapter = 8;
                break;
            }
            // 第三章
            case 5:
            case 6:
            {
                nBattleChapter = 9;
                break;
            }
        }

        return nBattleChapter;
    }

    // 返回普通关
    private int getSwitchNormalChapter(int nBattleChapter)
    {
        // Any chapter other than 7–9 falls back to normal chapter 1.
        int nNormalChapter = 1;

        switch (nBattleChapter)
        {
            // 第四章
            case 7:
            {
                nNormalChapter = 1;
                break;
            }
            // 第五章
            case 8:
            {
                nNormalChapter = 3;
                break;
            }
            // 第六章
            case 9:
            {
                nNormalChapter = 5;
                break;
            }
        }

        return nNormalChapter;
    }

    /// <summary>
    /// 按钮拖拽开始
    /// </summary>
    private void OnClickBtnSlideDragStart(GameObject go)
    {
        // Screen position in pixels; it is compared with the drag-end position only along x.
        _v2SlideStart = Input.mousePosition;
    }

    /// <summary>
    /// 按钮拖拽结束
    /// </summary>
    private void OnClickBtnSlideDragEnd(GameObject go)
    {
        // Dragging does nothing in a battle chapter (7 and above) or while the stored chapter is
        // 0.
        if (ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID == 0 || nCurChapter >= 7)
        {
            return;
        }

        nCurChapter = ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID;
        _v2SlideEnd = Input.mousePosition;
        Vector2 SlideDistance = _v2SlideEnd - _v2SlideStart;
        // A rightward drag (positive x) goes to the previous chapter and wraps from 1 to
        // MaxChapterID; a leftward drag goes to the next chapter and wraps from MaxChapterID to 1.
        // For example, with MaxChapterID 6, dragging left on chapter 6 gives chapter 1. A drag
        // with zero x change switches nothing but still rebuilds.
        if (SlideDistance.x > 0)
        {
            int nNumSwitch = ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID;
            nNumSwitch--;
            if (nNumSwitch < 1)
            {
                nNumSwitch = ISingleton<UserInfoMgr>.Instance().MaxChapterID;
            }
            ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID = nNumSwitch;
            // 触发书翻动特效
            goBookEffect.SetActive(false);
            // Re-enabling right after disabling restarts the flip effect; the Y angle set next
            // (180 here, 0 for the other direction) mirrors it.
            goBookEffect.SetActive(true);
            // 换方向
            goBookEffect.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else if (SlideDistance.x < 0)
        {
            int nNumSwitch = ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID;
            nNumSwitch++;
            if (nNumSwitch > ISingleton<UserInfoMgr>.Instance().MaxChapterID)
            {
                nNumSwitch = 1;
            }
            ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID = nNumSwitch;
            // 触发书翻动特效
            goBookEffect.SetActive(false);
            goBookEffect.SetActive(true);
            // 换方向
            goBookEffect.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        // GetData and CreateItem both read nCurChapter, so it must be updated from the stored ID
        // before they run.
        nCurChapter = ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID;
        RefreshBg(ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID);
        RefreshTitle(ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID);
        GetData();
        CreateItem();
    }

    /// <summary>
    /// 刷新背景图
    /// </summary>
    private void RefreshBg(int nChapter)
    {
        // An out-of-range chapter keeps the current texture instead of throwing.
        if (nChapter < 0 || nChapter >= listTextureBg.Count)
        {
            return;
        }
        textureBg.mainTexture = listTextureBg[nChapter];
    }

    /// <summary>
    /// 刷新标题
    /// </summary>
    /// <param name="nChapter"></param>
    private void RefreshTitle(int nChapter)
    {
        Dictionary<int, ChapterConfig> dictChapterConfig = ISingleton<ChapterConfigMgr>.Instance().GetChapterConfigDict();
        // A chapter with no config entry leaves the previous title text in place.
        if (dictChapterConfig.ContainsKey(nChapter))
        {
            labTitle.text = dictChapterConfig[nChapter].strName;
        }
    }

    /// <summary>
    /// 返回MainScene
    /// </summary>
    private void OnBackMainScene()
    {
        // The main panel is shown first, with no callback, and then this panel starts its fade-out
        // behind the mask.
        ISingleton<MainScenePanelMgr>.Instance().ShowMainScenePanelWithAlphaAnimWithBook(null);
        BookCloseAnimStart();
    }

    /// <summary>
    /// 打开孵化器
    /// </summary>
    private void openFeederLevel()
    {
        // Collects the level IDs unlocked by passed feeder levels (kFeederMartix or
        // kFeederDocking) from the values of each feeder's dictionary; the keys are not used.
        List<int> listLevel = new List<int>();
        foreach (SelectLevelItemInfo item in _listSelectLevelItemInfo)
        {
            bool bPassed = ISingleton<UserInfoMgr>.Instance().GetLevelPassed(item.nLevelID);
            if (item.eType == LevelType.kFeederMartix || item.eType == LevelType.kFeederDocking)
            {
                if (bPassed)
                {
                    Dictionary<string, int> dictID = ISingleton<SelectLevelConfigMgr>.Instance().GetFeederLevelDict(item.nLevelID);
                    if (dictID != null)
                    {
                        foreach (KeyValuePair<string, int> kvp in dictID)
                        {
                            int nBuildID = kvp.Value;
                            listLevel.Add(nBuildID);
                        }
                    }
                }
            }
        }

        // Every normal level whose ID is in that list is marked playable in its item info. If the
        // saved level JSON has an entry for it, that entry's "canplay" field is also set to true;
        // levels without an entry are unlocked only in the item info.
        for (int i = 0; i < _listSelectLevelItemInfo.Count; i++)
        {
            for (int j = 0; j < listLevel.Count; j++)
            {
                if (listLevel[j] == _listSelectLevelItemInfo[i].nLevelID)
                {
                    LitJson.JsonData jsonLevel = ISingleton<UserInfoMgr>.Instance().LevelData;
                    if (jsonLevel.ContainsKey(listLevel[j].ToString()))
                    {
                        LitJson.JsonData jsonData = jsonLevel[listLevel[j].ToString()];
                        jsonData["canplay"] = true;
                        jsonLevel[listLevel[j].ToString()] = jsonData;
                    }
                    _listSelectLevelItemInfo[i].bCanPlay = true;
                }
            }
        }
    }
}
