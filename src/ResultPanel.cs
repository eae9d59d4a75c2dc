/*
 * Shows the end-of-battle result screen and handles the player's choice after it. On enable it
 * localizes the labels, registers the button, star-tween and game-destroy listeners, and then
 * fills the panel from ResultPanelMgr and UserInfoMgr. A win records score, stars and unlocks, and
 * starts the star animation. A loss counts the failure. The restart and next-level buttons set a
 * pending flag, start a loading screen and destroy GameControl; once the game-destroy-complete
 * message arrives, OnComplete performs the pending action and closes the panel. The chest methods
 * turn chest contents into item widgets and credits, and then scale those widgets in one after
 * another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ResultPanel : BaseWindow {
    public GameObject   goWin;
    public GameObject   goLose;
    public UILabel      labScore;
    public UILabel      labReward;
    public GameObject   goNewResult;
    public UIButton     btnNextLevel;
    public UIButton     btnNextChapter;
    public UIButton     btnBack;
    public UIButton     btnResurgence;
    public UIButton     btnRestart;
    public UIButton     btnExit;
    public UIButton     btnContinue;

    public TweenScale   twStar_1;
    public TweenScale   twStar_2;
    public TweenScale   twStar_3;
    /// <summary>
    /// The number of stars the current level can award, read from the level config in SetData;
    /// setStarActived uses it to pick the layout for the first two stars.
    /// </summary>
    int                 nStarTotalNum;

    public GameObject   goTable;
    public GameObject   goFragmentItem;
    public UISprite     sprFragmentIcon;
    public UILabel      labFragmentName;
    public UILabel      labFragmentNum;
    public GameObject   goAlbum;
    public UISprite     sprAlbum;
    public UILabel      labAlbumNum;
    public List<UIAtlas> listAtlas;
    public GameObject   goKey;
    public UISprite     sprKey;
    public UILabel      labKeyNum;
    public GameObject   goDiamond;
    public UISprite     sprDiamond;
    public UILabel      labDiamondNum;
    public GameObject   goPower;
    public UISprite     sprPower;
    public UILabel      labPowerNum;
    public UILabel      labFragmentTips;
    public UILabel      labAlbumTips;

    /// <summary>
    /// Diamonds gained this round from converting duplicate fragments and albums. CreateChestThing
    /// adds to both counters and resets them to zero after crediting them.
    /// </summary>
    EventDelegate   _edClickBtnClose;
    int     _nFragmentToDiamondNum;
    int     _nAlbumToDiamondNum;
    List<Transform> _listChestThing;

    /// <summary>
    /// Makes AddListener and RemoveListener idempotent, so that re-enabling the panel never
    /// registers a handler twice.
    /// </summary>
    bool    _bInitListener;
    EventDelegate _edTWStarFinish_1;
    EventDelegate _edTWStarFinish_2;
    EventDelegate _edTWStarFinish_3;

    /// <summary>
    /// Pending actions that OnComplete runs after the game-destroy message; if both flags are set,
    /// the restart flag is checked first.
    /// </summary>
    bool    _bNeedRestart;
    bool    _bNeedNextLevel;
    bool    _bClickBtnContinue;

    void Awake() {
        // Awake runs before the first OnEnable, so the star delegates exist by the time
        // AddListener adds them to the tweens.
        InitData();
    }

    void OnEnable() {
        // The order matters: listeners must be registered before SetData calls PlayStar, or the
        // finish callback that chains the second and third stars would not fire.
        InitUI();
        AddListener();
        SetData();
    }

    void OnDisable() {
        RemoveListener();
    }

    void InitUI() {
        // Sets every label from localization keys, and the title sprites take their sprite names
        // from localized strings as well.
        labScoreT.text      = ISingleton<LocalizationMgr>.Instance().GetString("ResultPanel_ScoreT");
        labRewardT.text     = ISingleton<LocalizationMgr>.Instance().GetString("ResultPanel_RewardT");
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English)
            labRewardT.fontSize = 25;
        labNextLevel.text   = ISingleton<LocalizationMgr>.Instance().GetString("ResultPanel_NextLevel");
        labNextChapter.text = ISingleton<LocalizationMgr>.Instance().GetString("ResultPanel_NextChapter");
        labBtnBack.text     = ISingleton<LocalizationMgr>.Instance().GetString("PausePanel_text1");
        labBtnRevive.text   = ISingleton<LocalizationMgr>.Instance().GetString("ResultPanel_Revive");
        labBtnRestart.text  = ISingleton<LocalizationMgr>.Instance().GetString("PausePanel_text2");
        labBtnExit.text     = ISingleton<LocalizationMgr>.Instance().GetString("PausePanel_text3");

        sprTitleVictory.spriteName  = ISingleton<LocalizationMgr>.Instance().GetString("ResultPanel_Victory");
        sprTitleFailed.spriteName   = ISingleton<LocalizationMgr>.Instance().GetString("ResultPanel_Failed");
        sprNewRecord.spriteName     = ISingleton<LocalizationMgr>.Instance().GetString("ResultPanel_NewRecord");

        // The share button is visible only when the SDK controller's bEnableKTPlay flag is set.
        if(GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableKTPlay)
            btnShare.gameObject.SetActive(true); 
        else
        {
             btnShare.gameObject.SetActive(false);
        }

    }

    void InitData() {
        // Hides all three stars so that only the stars PlayStar reaches become visible.
        twStar_1.gameObject.SetActive(false);
        twStar_2.gameObject.SetActive(false);
        twStar_3.gameObject.SetActive(false);
        _edTWStarFinish_1 = new EventDelegate(OnTWStarFinish_1);
        _edTWStarFinish_2 = new EventDelegate(OnTWStarFinish_2);
        _edTWStarFinish_3 = new EventDelegate(OnTWStarFinish_3);
    }

    void AddListener() {
        if (_bInitListener)
            return;
        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnNextLevel, OnClickBtnNextLevel, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnNextChapter, OnClickBtnNextChapter, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnBack, OnClickBtnExit, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnResurgence, OnClickBtnResurgence, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnRestart, OnClickBtnRestart, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnExit, OnClickBtnExit, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnShare, OnClickButtonShare, "effect_click_btn");
        EventDelegate.Add(twStar_1.onFinished, _edTWStarFinish_1);
        EventDelegate.Add(twStar_2.onFinished, _edTWStarFinish_2);
        EventDelegate.Add(twStar_3.onFinished, _edTWStarFinish_3);
        Messenger.AddListener(OnGameDestroyComplete, SystemEventType.EN_GAME_DESTROY_COMPLETE);
        // Unlike the other buttons, continue is wired straight through UIEventListener, so it gets
        // no click-effect name.
        UIEventListener.Get(btnContinue.gameObject).onClick += OnClickBtnContinue;
    }

    void RemoveListener() {
        if (!_bInitListener)
            return;
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnNextLevel);
        UtilityFunction.RemoveButtonClickListener(btnNextChapter);
        UtilityFunction.RemoveButtonClickListener(btnBack);
        UtilityFunction.RemoveButtonClickListener(btnResurgence);
        UtilityFunction.RemoveButtonClickListener(btnRestart);
        UtilityFunction.RemoveButtonClickListener(btnExit);
        UtilityFunction.RemoveButtonClickListener(btnShare);
        EventDelegate.Remove(twStar_1.onFinished, _edTWStarFinish_1);
        EventDelegate.Remove(twStar_2.onFinished, _edTWStarFinish_2);
        EventDelegate.Remove(twStar_3.onFinished, _edTWStarFinish_3);
        Messenger.RemoveListener(OnGameDestroyComplete, SystemEventType.EN_GAME_DESTROY_COMPLETE);
        UIEventListener.Get(btnContinue.gameObject).onClick -= OnClickBtnContinue;
    }

    void OnClickBtnNextLevel(GameObject go) {
        // Starting a level needs at least one power; with none, the buy-power panel opens and
        // nothing else happens.
        if (ISingleton<UserInfoMgr>.Instance().Power <= 0) {
            ISingleton<BuyPowerPanelMgr>.Instance().ShowBuyPowerPanel();
            return;
        }

        Time.timeScale = 1.0F;
        ISingleton<UserInfoMgr>.Instance().Power--;

        // The delegate handed to StartLoading tears down GameControl, and OnGameDestroyComplete
        // then sees this flag and loads the next level.
        _bNeedNextLevel = true;
        ISingleton<LoadingPanelMgr>.Instance().StartLoading(100, delegate {
                ISingleton<GameControl>.Instance().ClearData();
                ISingleton<GameControl>.Destroy();
            }, UIWindowID.EN_UIWID_BATTLE_PANEL, false, true);
    }

    void OnClickBtnNextChapter(GameObject go) {
        UserInfoMgr uim = ISingleton<UserInfoMgr>.Instance();
        // Does nothing on the last chapter. Otherwise it branches on whether the next chapter is
        // already unlocked.
        if (uim.CurrSelectChapterID >= uim.MaxChapterID)
            return;
        if (uim.GetChapterState(uim.CurrSelectChapterID + 1)) {
            if (ISingleton<UserInfoMgr>.Instance().Power <= 0) {
                ISingleton<BuyPowerPanelMgr>.Instance().ShowBuyPowerPanel();
                return;
            }
            Time.timeScale = 1.0F;
            ISingleton<UserInfoMgr>.Instance().Power--;

            _bNeedNextLevel = true;
            ISingleton<LoadingPanelMgr>.Instance().StartLoading(100, delegate() {
                    ISingleton<GameControl>.Instance().ClearData();
                    ISingleton<GameControl>.Destroy();
                    // The selected chapter is advanced inside the loading delegate, together with
                    // the GameControl teardown.
                    uim.CurrSelectChapterID++;
                }, UIWindowID.EN_UIWID_BATTLE_PANEL, false, true);
        } else {
            // For a locked next chapter it opens the unlock panel with the chapter's star and
            // diamond requirements; a missing config shows nothing.
            ChapterConfig cc = ISingleton<ChapterConfigMgr>.Instance().GetChapterConfigByCID(uim.CurrSelectChapterID + 1);
            if (cc != null) {
                string str = ISingleton<LocalizationMgr>.Instance().GetString("UnlockPanel_Content", cc.strName);
                ISingleton<UnlockPanelMgr>.Instance().ShowUnlockPanel(cc.nCID, str, cc.nNeedStar, cc.nNeedDiamond);
            }
        }
    }

    void OnClickBtnResurgence(GameObject go) {
        // The diamond check comes first, so with zero diamonds the buy-diamond panel opens even
        // when revive props remain.
        if (ISingleton<UserInfoMgr>.Instance().Diamond <= 0) {
            ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
            return;
        }
        Time.timeScale = 1.0F;
        PropInfo propInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kRevive);
        // A revive prop is spent if the player has one; otherwise one diamond is spent, and only
        // that case is reported as a diamond loss.
        bool bUseDiamond = propInfo.nNum <= 0;
        if (bUseDiamond) {
            ISingleton<UserInfoMgr>.Instance().Diamond--;
        } else {
            propInfo.nNum--;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kRevive, propInfo);
        }
        GALNELOR.MonoSingleton<HeroSpecialSkillMgr>.GetSingleton().OnCheckUsingProp(PropType.kInvincible);

        if (bUseDiamond)
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().LostDiamondDataEye("存档复活", 1, ISingleton<UserInfoMgr>.Instance().Diamond);
        // Resumes the same battle in place: the game is reset, the hero is revived with 3 added
        // blood, and the battle window is shown again without any loading screen.
        ISingleton<GameControl>.Instance().Reset();
        ISingleton<GameDataManager>.Instance().Revive();
        ISingleton<GameDataManager>.Instance().AddBlood(3);
        this.gameObject.SetActive(false);
        ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_BATTLE_PANEL, true, bPlayOpenTween: true, bPlayCloseTween: true);

        GALNELOR.MonoSingleton<SDKController>.GetSingleton().LevelBeginDataEye();
    }

    void OnClickBtnRestart(GameObject go) {
        if (ISingleton<UserInfoMgr>.Instance().Power <= 0) {
            ISingleton<BuyPowerPanelMgr>.Instance().ShowBuyPowerPanel();
            return;
        }
        Time.timeScale = 1.0F;
        // Levels 2001, 2002 and 2003 restart without spending power, though the power-above-zero
        // check above still applies to them.
        if (ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2001 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2002 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2003) {
            ISingleton<UserInfoMgr>.Instance().Power--;
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().LostPowerDataEye("重开", 1, ISingleton<UserInfoMgr>.Instance().Power);
        }

        _bNeedRestart = true;
        ISingleton<LoadingPanelMgr>.Instance().StartLoading(100, delegate() {
                ISingleton<GameControl>.Instance().ClearData();
                ISingleton<GameControl>.Destroy();
            }, UIWindowID.EN_UIWID_BATTLE_PANEL, false, true);

         GALNELOR.MonoSingleton<SDKController>.GetSingleton().LevelBeginDataEye();
    }

    /// <summary>
    /// Leaves the battle: the game is torn down and the main menu and level select (without the
    /// chapter view) are shown, all without the loading panel.
    /// </summary>
    void OnClickBtnExit(GameObject go) {
        Time.timeScale = 1.0F;
        this.gameObject.SetActive(false);
        ISingleton<GameControl>.Instance().ClearData();
        ISingleton<GameControl>.Destroy();
        ISingleton<MainMenuPanelMgr>.Instance().ShowMainMenuPanel();
        ISingleton<SelectLevelPanelMgr>.Instance().ShowSelectLevelPanelNoChapter();
    }

    void OnClickButtonShare(GameObject go) {
        GALNELOR.MonoSingleton<SDKController>.GetSingleton().ShareScreenshotToKT("path", "Title", "Message");


    }


    void SetData() {
        
        ResultPanelMgr rpm = ISingleton<ResultPanelMgr>.Instance();
        UserInfoMgr uim = ISingleton<UserInfoMgr>.Instance();
        // On a win, the panel records progress and rewards. On a loss, it only shows the lose view
        // and counts the failure.
        if (rpm.Win) {
            goWin.SetActive(true);
            goLose.SetActive(false);

            int nChapterID = uim.CurrSelectChapterID;
            nStarTotalNum = ISingleton<SelectLevelConfigMgr>.Instance().GetLevelStarTotalNumber(nChapterID, uim.CurrLevelID);

            GALNELOR.MonoSingleton<SDKController>.GetSingleton().LevelCompleteDataEye();

            setStarActived(nStarTotalNum);
            // Levels 2001 to 2003 skip the best score, level stars, score bonus and diamond
            // reward, but still get the stars, album, chapter unlock and boss checks below.
            if (uim.CurrLevelID != 2001 && uim.CurrLevelID != 2002 && uim.CurrLevelID != 2003) {

                // The new-record marker appears only when the score strictly beats the stored
                // best, and the best is then overwritten.
                if (rpm.Score > uim.GetBestScore(uim.CurrLevelID)) {
                    goNewResult.SetActive(true);
                    uim.SetBestScore(uim.CurrLevelID, rpm.Score);
                } else {
                    goNewResult.SetActive(false);
                }
                uim.SetLevelData(uim.CurrLevelID, rpm.Star);

                ISingleton<GameDataManager>.Instance().AddScore(ISingleton<ChestNormalConfigMgr>.Instance().GetScoreByLevelID(uim.CurrLevelID));
                // Counts the score label up from 0 after the level's chest bonus has been added to
                // the game score.
                StartCoroutine(ValueChangeTween(0, ISingleton<GameDataManager>.Instance().GetScore(), 0.5F, labScore));

                int diamond = ISingleton<GameDataManager>.Instance().GetHeroDiamond();
                if (diamond > 0) {
                    // The reward label is written only when diamonds were earned; otherwise it
                    // keeps whatever text it already had.
                    labReward.text = diamond.ToString();
                    uim.Diamond += diamond;
                }

                GALNELOR.MonoSingleton<SDKController>.GetSingleton().GainDiamondDataEye("分数折算钻石", diamond, uim.Diamond);

            }
            List<GetInfo> listGetInfo = new List<GetInfo>();

            int chapter = 0;
            int album = 0;
            // An album drop is reported as a chapter and album pair; both must be positive, and an
            // album that is already unlocked is left as it is.
            ISingleton<GameDataManager>.Instance().GetAlbum(out chapter, out album);
            if (chapter > 0 && album > 0) {
                GetInfo gi = new GetInfo();
                gi.nNum     = 1;
                gi.eType    = GetPropType.kAlbum;
                gi.strParam = string.Concat(chapter, ",", album);
                bool bGet   = ISingleton<UserInfoMgr>.Instance().GetAlbumState(chapter, album).bUnlock;
                if (!bGet)
                    ISingleton<UserInfoMgr>.Instance().SetAlbumState(chapter, album, true);
            }

            PlayStar();
            ISingleton<SoundManager>.Instance().PlayAudio("effect_win");
            // Unlocks the chapter after NewChapterID only when all of its levels are passed, it is
            // not the last chapter, and the player's total stars meet the next chapter's
            // requirement.
            if (uim.IsPassedAllLevelByCID(uim.NewChapterID) && uim.NewChapterID < uim.MaxChapterID && uim.Star >= ISingleton<ChapterConfigMgr>.Instance().GetChapterNeedStarByCID(uim.NewChapterID + 1)) {
                uim.SetChapterState(uim.NewChapterID + 1, true);
                GALNELOR.MonoSingleton<SDKController>.Instance.OnRecord(uim.NewChapterID.ToString());
            }

            // Both advance buttons are hidden on every win.
            btnNextChapter.gameObject.SetActive(false);
            btnNextLevel.gameObject.SetActive(false);

            // Every fifth level from 5 onward marks a boss level, with the ID equal to level / 5 +
            // 200; for example, level 15 gives 3 + 200 = 203.
            if (uim.CurrLevelID / 5 > 0 && uim.CurrLevelID % 5 == 0) {
                uim.SetBossLevelState(uim.CurrLevelID / 5 + 200, true);
            }

            // Finishing the last level of the selected chapter moves the selection to the next
            // chapter, unless it is the final one.
            if (uim.CurrLevelID == uim.MaxLevelIDByCurrCID && uim.CurrSelectChapterID < uim.MaxChapterID)
                uim.CurrSelectChapterID++;

            
        } else {
            ISingleton<SoundManager>.Instance().PlayAudio("effect_lose");

            goWin.SetActive(false);
            goLose.SetActive(true);
            uim.nLevelFailedTimes++;

            GALNELOR.MonoSingleton<SDKController>.GetSingleton().LevelFailDataEye("角色死亡");
        }
    }

    IEnumerator OnShowGiftPanel() {
        yield return new WaitForSeconds(0.5F);
    }

    void setStarActived(int nStarNumber) {
        // Only totals of 2 and 3 move the first two stars, to narrower or wider positions, with
        // star 2 mirrored by a 180° Y rotation. Any other total leaves the prefab layout
        // unchanged.
        switch (nStarNumber) {
        case 2:
            twStar_1.transform.localPosition = new Vector3(-90f, 195f, 0f);
            twStar_1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 15f));
            twStar_2.transform.localPosition = new Vector3(85, 195f, 0f);
            twStar_2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 15f));

            break;
        case 3:
            twStar_1.transform.localPosition = new Vector3(-130f, 195f, 0f);
            twStar_1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 15f));
            twStar_2.transform.localPosition = new Vector3(122f, 195f, 0f);
            twStar_2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 15f));

            break;
        default:
            break;
        }
    }

    /// <summary>
    /// The stars chain through their finish callbacks: star 1's end starts star 2 if at least 2
    /// stars were earned, and star 2's end starts star 3 if all 3 were earned.
    /// </summary>
    void OnTWStarFinish_1() {
        if (ISingleton<ResultPanelMgr>.Instance().Star <= 1)
            return;
        twStar_2.gameObject.SetActive(true);
        twStar_2.ResetToBeginning();
        twStar_2.PlayForward();
    }

    void OnTWStarFinish_2() {
        if (ISingleton<ResultPanelMgr>.Instance().Star <= 2)
            return;
        twStar_3.gameObject.SetActive(true);
        twStar_3.ResetToBeginning();
        twStar_3.PlayForward();
    }

    void OnTWStarFinish_3() {
    }

    /// <summary>
    /// Starts the chain only when at least one star was earned; otherwise no star is shown.
    /// </summary>
    void PlayStar() {
        if (ISingleton<ResultPanelMgr>.Instance().Star <= 0)
            return;
        twStar_1.gameObject.SetActive(true);
        twStar_1.ResetToBeginning();
        twStar_1.PlayForward();
    }

    /// <summary>
    /// Steps the label toward the end value every 0.01 seconds. For example, 0 to 1000 over 0.5
    /// seconds gives 0.5 / 0.01 = 50 steps of 20. Each wait lasts at least one frame, so the real
    /// duration can be longer. The final line always writes the exact end value. If the end value
    /// is not above the start, the loop never runs and only the end value is shown.
    /// </summary>
    IEnumerator ValueChangeTween(int nStartValue, int nEndValue, float fTotalTime, UILabel label) {
        float fTime = 0.01F;
        float fDetlaValue = (nEndValue - nStartValue) / (fTotalTime / fTime);
        float fCurrValue = nStartValue;
        while (fCurrValue < nEndValue) {
            label.text = ((int)fCurrValue).ToString();
            fCurrValue += fDetlaValue;
            yield return new WaitForSeconds(fTime);
        }

        label.text = nEndValue.ToString();
    }

    void OnGameDestroyComplete() {
        // The message is ignored unless this panel started a restart or next-level, so teardowns
        // caused by exit or continue do nothing here.
        if (!_bNeedRestart && !_bNeedNextLevel)
            return;
        StartCoroutine(OnComplete());
    }

    IEnumerator OnComplete() {
        // Waits one second before acting on the flag, and clears the flag first so that a repeated
        // message cannot trigger the action twice.
        yield return new WaitForSeconds(1.0F);
        if (_bNeedRestart) {
            _bNeedRestart = false;
            ISingleton<GameControl>.Instance().Restart();
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_RESULT_PANEL);
        } else if (_bNeedNextLevel) {
            _bNeedNextLevel = false;
            ISingleton<GameControl>.Instance().LoadNextLevel();
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_RESULT_PANEL);
        }
    }

    /// <summary>
    /// Does the same teardown as exit, but shows the level select before the main menu.
    /// </summary>
    void OnClickBtnContinue(GameObject go) {
        Time.timeScale = 1.0F;
        this.gameObject.SetActive(false);
        ISingleton<GameControl>.Instance().ClearData();
        ISingleton<GameControl>.Destroy();
        ISingleton<SelectLevelPanelMgr>.Instance().ShowSelectLevelPanelNoChapter();
        ISingleton<MainMenuPanelMgr>.Instance().ShowMainMenuPanel();
    }

    void ShowGetPanel() {
        ISingleton<UserInfoMgr>.Instance().OpenChest(ISingleton<ResultPanelMgr>.Instance().ChestType);
    }

    void CreateChestThing() {
        List<GetInfo> listGetInfo = new List<GetInfo>();
        listGetInfo = ISingleton<UserInfoMgr>.Instance().GetOpenChestThingsList(ISingleton<ResultPanelMgr>.Instance().ChestType);
        // Adds one diamond for every full 1000 points of score; for example, 2500 points gives 2
        // diamonds.
        int nDiamond = ISingleton<ResultPanelMgr>.Instance().Score / 1000;
        if (nDiamond > 0) {
            GetInfo gi = new GetInfo();
            gi.eType = GetPropType.kDiamond;
            gi.nNum = nDiamond;
            listGetInfo.Add(gi);
        }
        // The widget list is recreated on each call, so PlayChestThingTween animates only this
        // call's items.
        _listChestThing = new List<Transform>();
        if (listGetInfo == null || listGetInfo.Count == 0)
            return;

        for (int i = 0; i < listGetInfo.Count; i++) {
            GetInfo gi = listGetInfo[i];
            switch (gi.eType) {
            case GetPropType.kFragment: 
                int nHeroID = 0;
                // The fragment entry carries a hero ID as text. Entries that don't parse, or that
                // parse to 0 or less, are skipped.
                int.TryParse(gi.strParam, out nHeroID);
                if (nHeroID <= 0)
                    break;
                SelectHeroConfig shc = ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigByHeroID(nHeroID);
                // The shared template's sprite and labels are filled before it is cloned, so each
                // clone carries the values of its own entry.
                sprFragmentIcon.spriteName = shc.strHeroIcon;
                labFragmentName.text = shc.strHeroName;
                labFragmentNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_FragmentNum", gi.nNum);
                HeroOwnInfo hoi = ISingleton<UserInfoMgr>.Instance().GetHeroOwnInfo(nHeroID);
                // Fragments of heroes 1001 to 1003 are never converted. For other heroes already
                // owned, each fragment becomes FragmentToDiamond diamonds; for example, 3
                // fragments at a rate of 10 give 30.
                if (hoi.nHeroID == 1001 || hoi.nHeroID == 1002 || hoi.nHeroID == 1003) {
                }
                else if (hoi.bGet) {
                    _nFragmentToDiamondNum += gi.nNum * ISingleton<UserInfoMgr>.Instance().FragmentToDiamond;
                }
                ISingleton<UserInfoMgr>.Instance().SetHeroOwnInfo(nHeroID, hoi);
                GameObject goFragment = NGUITools.AddChild(goTable, goFragmentItem);
                goFragment.SetActive(true);
                _listChestThing.Add(goFragment.transform);
                break;
            case GetPropType.kAlbum:
                // The album entry is "chapter,album". The atlas index is chapter - 1, and the
                // sprite name follows the pattern Album<chapter>_<album>, so chapter 2, album 3
                // gives Album2_3.
                string[] str = gi.strParam.Split(',');
                if (str.Length != 2)
                    break;
                int nChapter = 0;
                int nAlbum = 0;
                int.TryParse(str[0], out nChapter);
                int.TryParse(str[1], out nAlbum);
                sprAlbum.atlas = listAtlas[nChapter - 1];
                sprAlbum.spriteName = string.Concat("Album", nChapter, "_", nAlbum);
                labAlbumNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_AlbumNum", gi.nNum);
                bool bUnlock = ISingleton<UserInfoMgr>.Instance().GetAlbumState(nChapter, nAlbum).bUnlock;
                // An album that is already unlocked converts to AlbumToDiamond diamonds per copy;
                // otherwise it is unlocked.
                if (bUnlock) {
                    _nAlbumToDiamondNum += gi.nNum * ISingleton<UserInfoMgr>.Instance().AlbumToDiamond;
                } else {
                    ISingleton<UserInfoMgr>.Instance().SetAlbumState(nChapter, nAlbum, true);
                }
                GameObject goAlbum = NGUITools.AddChild(goTable, this.goAlbum);
                goAlbum.SetActive(true);
                _listChestThing.Add(goAlbum.transform);
                break;
            case GetPropType.kKey:
                labKeyNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_KeyNum", gi.nNum);
                ISingleton<UserInfoMgr>.Instance().Key += gi.nNum;
                GameObject goKey = NGUITools.AddChild(goTable, this.goKey);
                goKey.SetActive(true);
                _listChestThing.Add(goKey.transform);
                break;
            case GetPropType.kDiamond:
                labDiamondNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_DiamondNum", gi.nNum);
                ISingleton<UserInfoMgr>.Instance().Diamond += gi.nNum;
                GameObject goDiamond = NGUITools.AddChild(goTable, this.goDiamond);
                goDiamond.SetActive(true);
                _listChestThing.Add(goDiamond.transform);
                break;
            case GetPropType.kPower:
                labPowerNum.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_PowerNum", gi.nNum);
                ISingleton<UserInfoMgr>.Instance().Power += gi.nNum;
                GameObject goPower = NGUITools.AddChild(goTable, this.goPower);
                goPower.SetActive(true);
                _listChestThing.Add(goPower.transform);
                break;
            default:
                break;
            }
        }
        // Each conversion tip is shown only when its counter is above zero.
        labFragmentTips.gameObject.SetActive(_nFragmentToDiamondNum > 0);
        labFragmentTips.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_FragmentTips", _nFragmentToDiamondNum);
        labAlbumTips.gameObject.SetActive(_nAlbumToDiamondNum > 0);
        labAlbumTips.text = ISingleton<LocalizationMgr>.Instance().GetString("GetPanel_AlbumTips", _nAlbumToDiamondNum);

        if (_nFragmentToDiamondNum + _nAlbumToDiamondNum > 0) {
            // Both conversion totals are credited at once, and the counters are then reset so that
            // the next chest starts from zero.
            ISingleton<UserInfoMgr>.Instance().Diamond += (_nFragmentToDiamondNum + _nAlbumToDiamondNum);
        }
        _nFragmentToDiamondNum = 0;
        _nAlbumToDiamondNum = 0;

        PlayChestThingTween();
    }

    void PlayChestThingTween() {
        if (_listChestThing == null || _listChestThing.Count <= 0)
            return;
        for (int i = 0; i < _listChestThing.Count; i++) {
            // Every widget starts at zero scale and grows to 0.5 over 0.5 seconds, each delayed by
            // its index × 0.5 seconds. With 3 items, they start at 0, 0.5 and 1.0 seconds, and the
            // last one finishes at 1.5 seconds, when _bClickBtnContinue is set.
            _listChestThing[i].localScale = new Vector3(0, 0, 0);
            if (i == _listChestThing.Count - 1) {
                _listChestThing[i].DOScale(0.5F, 0.5F).SetDelay(i * 0.5F).SetEase(Ease.OutBack).OnComplete(delegate() {
                    _bClickBtnContinue = true;
                });
            } else {
                _listChestThing[i].DOScale(0.5F, 0.5F).SetDelay(i * 0.5F).SetEase(Ease.OutBack);
            }
        }
    }

    /// <summary>
    /// Label, title and share references that InitUI fills or toggles each time the panel is
    /// enabled.
    /// </summary>
    public UILabel labScoreT;
    public UILabel labRewardT;
    public UILabel labNextLevel;
    public UILabel labNextChapter;
    public UILabel labBtnBack;
    public UILabel labBtnRevive;
    public UILabel labBtnRestart;
    public UILabel labBtnExit;
    public UISprite sprTitleVictory;
    public UISprite sprTitleFailed;
    public UISprite sprNewRecord;

    public UIButton btnShare;
}
