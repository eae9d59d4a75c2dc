/*
 * Drives the in-battle HUD: hero head, lives, score, stars, prop buttons, boss bar, boss tips and
 * a countdown. Start fills every display from GameDataManager and UserInfoMgr. Afterwards,
 * Messenger events registered in OnEnable and removed in OnDisable trigger the refreshes.
 * OnPressEvent is the single handler for the touch buttons: it starts game actions, broadcasts
 * which button was used, and ends a running guide. A guide highlights buttons through
 * PlayGuideBattleUI; pressing a highlighted button broadcasts the finish event, which
 * OnGuideFinished turns into clearing the highlights. The countdown runs on InvokeRepeating and
 * broadcasts completion when it reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UserPropInfo = PropInfo; // 战斗界面把道具记录叫作UserPropInfo，即PropInfo

/// <summary>
/// Start reads singleton state, so GameDataManager, UserInfoMgr and SystemBattleDataManager must be
/// ready before this window starts.
/// </summary>
public class SystemBattleUIManager : BaseWindow
{
    public GameObject TopLeft;
    public GameObject TopRight;
    public GameObject LeftButton;
    public GameObject RightButton;

    public GameObject ChangeButton;
    public GameObject AttackButton;
    public GameObject JumpButton;

    public UIButton btnMegnet;        //磁铁
    public UIButton btnCover;               //掩体
    public UIButton btnInvincle;        //无敌
    
    public UILabel labCover;
    public UILabel labMegnet;
    public UILabel labInvincle;
    
    public GameObject PauseButton;

    public UILabel Score;
    public UISprite sprHeroHead;
    public UILabel labBloodNum; // 血量

    public List<GameObject> StarList; //分数的星星
    public GameObject goStar;

    public UILabel labTimer;//计时器
    /// <summary>
    /// Whole seconds remaining; it is set by Start or OnStartCountDown and decreased by CountDown.
    /// </summary>
    private float _fCurrTime;             //保存计时时间

    public List<UISprite> BossBloodList; //Boss血量
    public GameObject goBossBlood;
    public UILabel labBossTips;

    private bool _IsLeftMovePress;
    private bool _IsRightMovePress;
    /// <summary>
    /// Keeps AddListener and RemoveListener paired, so repeated enable or disable calls never add
    /// or remove the same handlers twice.
    /// </summary>
    private bool _bInitListener;

    public GameObject goEffectRightButton;
    public GameObject goEffectAttackButton;
    public GameObject goEffectJumpButton;
    public GameObject goEffectChangeButton;
    /// <summary>
    /// True when the last guide request highlighted more than one button; pressing a highlighted
    /// button then does not end the guide.
    /// </summary>
    private bool bComboButtonClick = false;
    
    private void OnEnable()
    {
        AddListener();
    }

    void Start()
    {
        // Fills every display once, because the Messenger refresh events only report later
        // changes.
        RefreshBlood();
        RefreshScore();
        RefreshHeroHead();
        RefreshStar();
        RefreshPropButton();
        ChangeButton.SetActive( ISingleton<SystemBattleDataManager>.Instance().EnableChangeBtn );
        // The timer stays hidden unless a countdown is started.
        labTimer.gameObject.SetActive(false);
        //如果是关卡(副本)，取出副本剩余时间
        if (ISingleton<GameControl>.Instance().bInstance)
        {
            // The instance config's strParam is parsed as the number of seconds, so "90" starts a
            // 90-second countdown; text that is not an integer makes int.Parse throw.
            _fCurrTime = int.Parse(ISingleton<InstanceConfigMgr>.Instance().GetInstanceByItemID(ISingleton<GameControl>.Instance().SceneData.id).strParam);
            StartTimer();
        }
    }

    private void OnDisable()
    {
        RemoveListener();
    }

    #region function

    private void AddListener()
    {
        if (_bInitListener)
            return;

        _bInitListener = true;
        UIEventListener.Get(JumpButton).onPress        += OnPressEvent;
        UIEventListener.Get(AttackButton).onPress      += OnPressEvent;
        UIEventListener.Get(LeftButton).onPress        += OnPressEvent;
        UIEventListener.Get(RightButton).onPress       += OnPressEvent;
        UIEventListener.Get(ChangeButton).onPress      += OnPressEvent;
        UIEventListener.Get(PauseButton).onPress       += OnPressEvent;
        UIEventListener.Get(btnMegnet.gameObject).onPress += OnPressEvent;
        UIEventListener.Get(btnInvincle.gameObject).onPress += OnPressEvent;
        Messenger.AddListener(RefreshBlood, UIEventType.EN_UI_SUBBLOOD);
        Messenger.AddListener(RefreshScore, UIEventType.EN_UI_REFRESHSCORE);
        Messenger.AddListener(RefreshPropButton, UIEventType.EN_UI_REFREASH_PROP);
        Messenger.AddListener(RefreshStar, UIEventType.EM_UI_ADDSTAR);
        Messenger.AddListener(RefreshHeroHead, UIEventType.EN_UI_CHANGE_HERO);
        Messenger.AddListener<bool>(EnableChangeHero, UIEventType.EN_UI_ENABLE_CHANGE_HERO);
        Messenger.AddListener<EnemyBossTrigger, int>(RefreshBossBlood, SystemEventType.EN_ON_BOSS_TRIGGER);
        Messenger.AddListener<string, float>(RefreshBossTips, UIEventType.EN_UI_BOSS_TIPS);
        Messenger.AddListener<ShowOrHideBattleUIType>(ShowOrHideBattleUI,UIEventType.EN_UI_BATTLE_SHOW_OR_HIDE);
        Messenger.AddListener<BattleButtonType[]>(PlayGuideBattleUI, UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM);
        Messenger.AddListener(OnGuideFinished, UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH);
        Messenger.AddListener<int>(OnStartCountDown,UIEventType.EN_UI_BATTLE_PLAY_COUND_DOWN);
        
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;

        _bInitListener = false;
        UIEventListener.Get(JumpButton).onPress        -= OnPressEvent;
        UIEventListener.Get(AttackButton).onPress      -= OnPressEvent;
        UIEventListener.Get(LeftButton).onPress        -= OnPressEvent;
        UIEventListener.Get(RightButton).onPress       -= OnPressEvent;
        UIEventListener.Get(ChangeButton).onPress      -= OnPressEvent;
        UIEventListener.Get(PauseButton).onPress       -= OnPressEvent;
        UIEventListener.Get(btnMegnet.gameObject).onPress -= OnPressEvent;
        UIEventListener.Get(btnInvincle.gameObject).onPress -= OnPressEvent;
        Messenger.RemoveListener(RefreshBlood,UIEventType.EN_UI_SUBBLOOD);
        Messenger.RemoveListener(RefreshScore, UIEventType.EN_UI_REFRESHSCORE);
        Messenger.RemoveListener(RefreshPropButton, UIEventType.EN_UI_REFREASH_PROP);
        Messenger.RemoveListener(RefreshStar, UIEventType.EM_UI_ADDSTAR);
        Messenger.RemoveListener(RefreshHeroHead, UIEventType.EN_UI_CHANGE_HERO);
        Messenger.RemoveListener<bool>(EnableChangeHero, UIEventType.EN_UI_ENABLE_CHANGE_HERO);
        Messenger.RemoveListener<EnemyBossTrigger, int>(RefreshBossBlood, SystemEventType.EN_ON_BOSS_TRIGGER);
        Messenger.RemoveListener<string, float>(RefreshBossTips, UIEventType.EN_UI_BOSS_TIPS);
        Messenger.RemoveListener<ShowOrHideBattleUIType>(ShowOrHideBattleUI, UIEventType.EN_UI_BATTLE_SHOW_OR_HIDE);
        Messenger.RemoveListener<BattleButtonType[]>(PlayGuideBattleUI, UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM);
        Messenger.RemoveListener(OnGuideFinished, UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH);
        Messenger.RemoveListener<int>(OnStartCountDown, UIEventType.EN_UI_BATTLE_PLAY_COUND_DOWN);

    }
    /// <summary>
    /// Reads the three prop counts, writes them to the labels, and disables each prop button whose
    /// count is zero.
    /// </summary>
    private void RefreshPropButton()
    {
        int nPowerMagnGetNum = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kMagnet).nNum;
        int nPowerInvicblenGetNum = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kInvincible).nNum;
        int nPowerProtectGetNum = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kCover).nNum;

        labCover.text = nPowerProtectGetNum.ToString(); 
        labMegnet.text = nPowerMagnGetNum.ToString(); 
        labInvincle.text = nPowerInvicblenGetNum.ToString();

        btnCover.isEnabled = (nPowerProtectGetNum > 0);
        btnMegnet.isEnabled = (nPowerMagnGetNum > 0);
        btnInvincle.isEnabled = (nPowerInvicblenGetNum > 0);
        
    }
    private void OnStartCountDown(int nTime)
    {
        // Instance levels already run the config countdown from Start, so this event is ignored
        // for them.
        if (ISingleton<GameControl>.Instance().bInstance)
            return;
        _fCurrTime = nTime;
        StartTimer();
    }
    /// <summary>
    /// Hides whichever highlight effects are showing; the left button has no effect object.
    /// </summary>
    private void OnGuideFinished()
    {
        if (goEffectAttackButton.activeSelf)
            goEffectAttackButton.SetActive(false);
        if (goEffectRightButton.activeSelf)
            goEffectRightButton.SetActive(false);
        if (goEffectJumpButton.activeSelf)
            goEffectJumpButton.SetActive(false);
        if (goEffectChangeButton.activeSelf)
            goEffectChangeButton.SetActive(false);
    }
    /// <summary>
    /// Shared handler for every registered button: isPress is true on press and false on release,
    /// and only the jump button reacts to a release.
    /// </summary>
    private void OnPressEvent(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            if (obj == AttackButton)
            {
                ISingleton<GameDataManager>.Instance().StartAttack();
                Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON,BattleButtonType.Attack);
                // A press ends the guide only when this button's highlight is showing and the
                // guide covers a single button.
                if (goEffectAttackButton.activeSelf && !bComboButtonClick)
                {
                    Messenger.Broadcast(UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH);
                }
            } 
            
            if (obj == ChangeButton)
            {
                // Switching happens only while the data manager allows it; the head sprite is
                // refreshed at once so it matches the new hero.
                if (ISingleton<SystemBattleDataManager>.Instance().EnableChangeBtn)
                {
                    ISingleton<GameDataManager>.Instance().ChangeMyHero();
                    RefreshHeroHead();
                    Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Change);
                    if (goEffectChangeButton.activeSelf && !bComboButtonClick)
                    {
                        Messenger.Broadcast(UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH);
                    }
                }
            }
            
            if (obj == JumpButton)
            {
                ISingleton<GameDataManager>.Instance().Hero.Player.JumpStart();
                Messenger.Broadcast<BattleButtonType>(UIEventType.EN_UI_BATTLE_BUTTON, BattleButtonType.Jump);
                if (goEffectJumpButton.activeSelf && !bComboButtonClick)
                {
                    Messenger.Broadcast(UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH);
                }
            }  
                        
            if (obj == PauseButton)
                ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_PAUSE_PANEL);

            // On the right button, this method only ends a guide; it does not move the hero.
            if ( (obj == RightButton) && (goEffectRightButton.activeSelf) && !bComboButtonClick)
            {
                Messenger.Broadcast(UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH);
            }
            if (obj == btnMegnet.gameObject)
            {
                UserPropInfo info = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kMagnet);
                // Spends one prop, then refreshes, which disables the button once the count
                // reaches zero, before the hero applies the effect.
                info.nNum--;
                RefreshPropButton();
                GALNELOR.MonoSingleton<HeroSpecialSkillMgr>.GetSingleton().OnCheckUsingProp(PropType.kMagnet); //汇高道具使用报告
                ISingleton<GameDataManager>.Instance().Hero.OnUseMagnetProp();
            }
            if (obj == btnInvincle.gameObject)
            {
                UserPropInfo info = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kInvincible);
                info.nNum--;
                RefreshPropButton();
                GALNELOR.MonoSingleton<HeroSpecialSkillMgr>.GetSingleton().OnCheckUsingProp(PropType.kInvincible); //汇高道具使用报告
                ISingleton<GameDataManager>.Instance().Hero.OnUseInvincibleProp();
            }
        }
        else
        {
            if (obj == JumpButton)
            {
                // Jump end is sent twice, once without an argument and once with true, so handlers
                // registered for either form receive it.
                Messenger.Broadcast(UIEventType.EN_UI_JUMP_END);
                Messenger.Broadcast(UIEventType.EN_UI_JUMP_END,true);
            }
        } 
    }

    #region Raw Score change use progress

    private void RefreshScore()
    {
        // Counts the label up from its current text to the new score over about 0.5 s, and pops
        // its scale to 1.5 and back. Score.text must hold integer text for int.Parse.
        StartCoroutine( ValueChangeTween(int.Parse(Score.text), ISingleton<GameDataManager>.Instance().GetScore(),0.5f,Score) );
        Score.transform.DOScale(1.5f, 0.2f).OnComplete(() => { Score.transform.DOScale(1f, 0.2f); });
    }

    #endregion

    private void RefreshBlood()
    {
        int nNum = ISingleton<GameDataManager>.Instance().GetBlood();
        // Three lives show "×3".
        labBloodNum.text = string.Format("×{0}",nNum);
    }

    private void RefreshStar()
    {
        // Stars at an index below Star are shown and the rest hidden. A newly shown star grows
        // from 0 to full size over 1 s after a 0.4 s delay; stars already visible are not animated
        // again. With Star 2 and three stars, the first two show and the third hides.
        int nCurrStar = ISingleton<GameDataManager>.Instance().Star;
        for (int i = 0; i < StarList.Count; i++)
        {
            if (i < nCurrStar)
            {
                if (!StarList[i].activeSelf)
                {
                    StarList[i].SetActive(true);
                    StarList[i].transform.localScale = Vector3.zero;
                    StarList[i].transform.DOScale(1, 1).SetEase(Ease.OutBack).SetDelay(0.4f);
                    
                }
            }
            else
            {
                StarList[i].SetActive(false);
            }
        }
    }

    private void RefreshHeroHead()
    {
        int[] arrHeroIDList = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();
        // Levels 2001–2003 use the trial hero list instead of the player's own. MyHeroIndex
        // selects the hero, and its ID gives the sprite, for example "battle_hero_5".
        if (ISingleton<UserInfoMgr>.Instance().CurrLevelID == (int)BattleLevelID.LevelID_2001 ||
            ISingleton<UserInfoMgr>.Instance().CurrLevelID == (int)BattleLevelID.LevelID_2002 ||
            ISingleton<UserInfoMgr>.Instance().CurrLevelID == (int)BattleLevelID.LevelID_2003)
        {
            arrHeroIDList = ISingleton<UserInfoMgr>.Instance().GetTrailHeroArray();
        }
        sprHeroHead.spriteName = "battle_hero_" + arrHeroIDList[ISingleton<GameDataManager>.Instance().MyHeroIndex];
    }

    private void EnableChangeHero(bool bActive)
    {
        ChangeButton.SetActive(bActive);
    }
    
    /**开启计时器*/
    void StartTimer()
    {
        labTimer.gameObject.SetActive(true);
        labTimer.text = _fCurrTime.ToString();
        // The first tick comes after 1 s and then every second.
        InvokeRepeating("CountDown", 1, 1);
    }

    void CountDown()
    {
        // Starting from 3, the label shows 2, 1 and 0; at 0 the repeat is cancelled and completion
        // is broadcast.
        _fCurrTime--;
        labTimer.text = _fCurrTime.ToString();
        if (_fCurrTime <= 0)
        {
            CancelInvoke("CountDown");
            Messenger.Broadcast(UIEventType.EN_UI_COUNT_DOWN_COMPLETE);
        }
    }

    /// <summary>
    /// Steps the label every 0.01 s by (end − start) / (total / 0.01). For example, 0 to 100 over
    /// 0.5 s gives 50 steps of 2. Since WaitForSeconds lasts at least a frame, low frame rates
    /// stretch the time. The loop runs only while the value is below the end, so a falling score
    /// jumps straight to the final text.
    /// </summary>
    IEnumerator ValueChangeTween(int nStartValue,int nEndValue, float fTotalTime,UILabel label)
    {
        float fTime = 0.01f;
        float fDetlaValue = (nEndValue - nStartValue) / (fTotalTime / fTime);
        float fCurrValue = nStartValue;
        while (fCurrValue < nEndValue)
        {
            label.text = ((int)fCurrValue).ToString();
            fCurrValue += fDetlaValue;
            yield return new WaitForSeconds(fTime);
        }
        label.text = nEndValue.ToString();
    }

    public void RefreshBossBlood(EnemyBossTrigger ebt, int nBlood)
    {
        // On Appear or Hit the boss bar replaces the stars; any other trigger brings the stars
        // back.
        if (ebt == EnemyBossTrigger.Appear || ebt == EnemyBossTrigger.Hit)
        {
            goBossBlood.SetActive(true);
            goStar.SetActive(false);
        }     
        else
        {
            goBossBlood.SetActive(false);
            goStar.SetActive(true);
        }
        for (int i = 0; i < BossBloodList.Count; i++)
        {
            // Shows the first nBlood segments, so 3 with five segments shows three.
            BossBloodList[i].gameObject.SetActive(i < nBlood);
        }
    }

    public void RefreshBossTips(string strTips,float nRecoverTime)
    {
        if (string.IsNullOrEmpty(strTips))
        {
            labBossTips.gameObject.SetActive(false);
        }
        else
        {
            labBossTips.gameObject.SetActive(true);
            labBossTips.text = strTips;
        }
        
        // Cancels any pending hide, so an earlier timer cannot hide a newer tip; a positive
        // nRecoverTime then hides this one after that many seconds.
        CancelInvoke("Attenuation");
        if (nRecoverTime > 0)
        {
            Invoke("Attenuation", nRecoverTime);
        }
    }
    
    private void Attenuation()
    {
        labBossTips.gameObject.SetActive(false);
    }

    private void ShowOrHideBattleUI(ShowOrHideBattleUIType type)
    {
        // Each case sets all seven groups, from everything hidden up to everything shown; a type
        // not listed leaves them as they were, and PauseButton is never touched.
        switch (type)
        {
            case ShowOrHideBattleUIType.HideAll:
                TopLeft.SetActive(false);
                TopRight.SetActive(false);
                LeftButton.SetActive(false);
                RightButton.SetActive(false);
                AttackButton.SetActive(false);
                JumpButton.SetActive(false);
                ChangeButton.SetActive(false);
                break;
            case ShowOrHideBattleUIType.HideAction:
                TopLeft.SetActive(true);
                TopRight.SetActive(true);
                LeftButton.SetActive(false);
                RightButton.SetActive(false);
                AttackButton.SetActive(false);
                JumpButton.SetActive(false);
                ChangeButton.SetActive(false);
                break;
            case ShowOrHideBattleUIType.Direction:
                TopLeft.SetActive(true);
                TopRight.SetActive(true);
                LeftButton.SetActive(true);
                RightButton.SetActive(true);
                AttackButton.SetActive(false);
                JumpButton.SetActive(false);
                ChangeButton.SetActive(false);
                break;
            case ShowOrHideBattleUIType.DirectionAndJump:
                TopLeft.SetActive(true);
                TopRight.SetActive(true);
                LeftButton.SetActive(true);
                RightButton.SetActive(true);
                AttackButton.SetActive(false);
                JumpButton.SetActive(true);
                ChangeButton.SetActive(false);
                break;
            case ShowOrHideBattleUIType.NoChange:
                TopLeft.SetActive(true);
                TopRight.SetActive(true);
                LeftButton.SetActive(true);
                RightButton.SetActive(true);
                AttackButton.SetActive(true);
                JumpButton.SetActive(true);
                ChangeButton.SetActive(false);
                break;
            // ShowAll shows the change button without checking EnableChangeBtn.
            case ShowOrHideBattleUIType.ShowAll:
                TopLeft.SetActive(true);
                TopRight.SetActive(true);
                LeftButton.SetActive(true);
                RightButton.SetActive(true);
                AttackButton.SetActive(true);
                JumpButton.SetActive(true);
                ChangeButton.SetActive(true);
                break;
        }
    }

    private void PlayGuideBattleUI(BattleButtonType[] types)
    {
        // Records whether the guide covers several buttons, which OnPressEvent checks before
        // ending it.
        if (types.Length > 1)
            bComboButtonClick = true;
        else
            bComboButtonClick = false;
        for (int i = 0; i < types.Length; i++)
        {
            switch (types[i])
            {
                case BattleButtonType.Attack:
                    // Each listed button is reset to normal size, grows to 1.3× over 0.4 s, then
                    // shrinks back over 0.4 s.
                    AttackButton.transform.localScale = Vector2.one;
                    AttackButton.transform.DOScale(1.3f, 0.4f).OnComplete(() =>
                    {
                        // Turning the highlight off and on again restarts it even if it is already
                        // active.
                        goEffectAttackButton.SetActive(false);
                        goEffectAttackButton.SetActive(true);
                        AttackButton.transform.DOScale(1f, 0.4f).OnComplete(() =>
                        {
                            
                        });
                    });
                    break;
                case BattleButtonType.Change:
                    ChangeButton.transform.localScale = Vector2.one;
                    ChangeButton.transform.DOScale(1.3f, 0.4f).OnComplete(() =>
                    {
                        goEffectChangeButton.SetActive(false);
                        goEffectChangeButton.SetActive(true);
                        ChangeButton.transform.DOScale(1f, 0.4f).OnComplete(() =>
                        {

                        });
                    });
                    break;
                case BattleButtonType.Left:
                    LeftButton.transform.localScale = Vector2.one;
                    LeftButton.transform.DOScale(1.3f, 0.4f).OnComplete(() =>
                    {
                        // The left button only pulses, since it has no highlight effect.
                        LeftButton.transform.DOScale(1f, 0.4f);
                    });
                    break;
                case BattleButtonType.Right:
                    RightButton.transform.localScale = Vector2.one;
                    RightButton.transform.DOScale(1.3f, 0.4f).OnComplete(() =>
                    {
                        goEffectRightButton.SetActive(false);
                        goEffectRightButton.SetActive(true);
                        RightButton.transform.DOScale(1f, 0.4f).OnComplete(() =>
                        {

                        });
                    });
                    break;
                case BattleButtonType.Jump:
                    JumpButton.transform.localScale = Vector2.one;
                    JumpButton.transform.DOScale(1.3f, 0.4f).OnComplete(() =>
                    {
                        goEffectJumpButton.SetActive(false);
                        goEffectJumpButton.SetActive(true);
                        JumpButton.transform.DOScale(1f, 0.4f).OnComplete(() =>
                        {

                        });
                    });
                    break;
            }
        }
    }

    #endregion
}
