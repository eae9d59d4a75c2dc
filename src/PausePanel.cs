/*
 * Pause dialog for a battle. Time is frozen in Awake, labels are localized on each enable, and
 * three buttons resume, restart or quit. Restart and Exit set a pending flag and start a loading
 * screen whose callback clears and destroys GameControl. When the game-destroy-complete event
 * arrives, a coroutine waits one second and then restarts the level or returns to the main menu
 * and level select. Listeners are added in OnEnable and removed in OnDisable, and _bInitListener
 * stops them being added or removed twice.
 */
using DGame;
using UnityEngine;
using System.Collections;


public class PausePanel : BaseWindow
{
    public UIButton btnContinue;
    public UIButton btnRestart;
    public UIButton btnExit;
    /// <summary>
    /// Set by OnClickRestart or OnClickExit and read in OnComplete, which clears it.
    /// </summary>
    private bool _bNeedRestart = false;
    private bool _bNeedExit = false;
    private bool _bInitListener = false;
    public UILabel labTitle;
    public UILabel labBtnContinue;
    public UILabel labRestart;
    public UILabel labExit;


	void Awake()
	{
        InitData();
	}
	
	void OnEnable()
	{
        AddListener();
        InitUI();
	}

	void OnDisable()
	{
        RemoveListener();
	}

    void InitUI()
    {
        LocalizationMgr localizationMgr = ISingleton<LocalizationMgr>.Instance();
        labTitle.text = localizationMgr.GetString("PausePanel_title");
        labBtnContinue.text = localizationMgr.GetString("PausePanel_text1");
        if (localizationMgr.GetLanguageType() == LanguageType.English)
        {
            labBtnContinue.spacingX = 0;
        }
        labRestart.text = localizationMgr.GetString("PausePanel_text2");
        labExit.text = localizationMgr.GetString("PausePanel_text3");
        if (SDKController.GetSingleton().bEnableKTPlay)
        {
            ISingleton<ShowKTPlayPanelMgr>.Instance().ShowKTPlayButton();
        }
    }

    private void InitData()
    {
        // The game is frozen when the instance is created, not on each OnEnable.
        Time.timeScale = 0;
    }

    void AddListener()
    {
        if (_bInitListener) return;
        _bInitListener = true;

        UtilityFunction.AddButtonClickListener(btnContinue, OnClickContinue, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnRestart, OnClickRestart, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnExit, OnClickExit, "effect_click_btn");

        // This event can also come from teardowns this panel did not start, and
        // OnGameDestroyComplete filters those out.
        Messenger.AddListener(OnGameDestroyComplete, SystemEventType.EN_GAME_DESTROY_COMPLETE);
    }

    void RemoveListener()
    {
        if (!_bInitListener) return;
        _bInitListener = false;

        UtilityFunction.RemoveButtonClickListener(btnContinue);
        UtilityFunction.RemoveButtonClickListener(btnRestart);
        UtilityFunction.RemoveButtonClickListener(btnExit);

        Messenger.RemoveListener(OnGameDestroyComplete, SystemEventType.EN_GAME_DESTROY_COMPLETE);

    }

    void OnClickContinue(GameObject go)
    {
        Time.timeScale = 1;
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_PAUSE_PANEL, true, true);
        SDKController.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickPausePanelContinue, string.Empty);
        if (SDKController.GetSingleton().bEnableKTPlay)
        {
            ISingleton<ShowKTPlayPanelMgr>.Instance().HideKTPlayButton();
        }
    }

    void OnClickRestart(GameObject go)
    {
        // With no Power, Restart only shows the buy-power panel, and the level stays paused.
        if (ISingleton<UserInfoMgr>.Instance().Power <= 0)
        {
            ISingleton<BuyPowerPanelMgr>.Instance().ShowBuyPowerPanel();
        }
        else
        {
            Time.timeScale = 1;
            // Levels 2001, 2002 and 2003 restart for free. For any other ID, Power 3 drops to 2.
            if (ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2001 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2002 && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2003)
            {
                --ISingleton<UserInfoMgr>.Instance().Power;
                SDKController.GetSingleton().LostPowerDataEye("重开", 1, ISingleton<UserInfoMgr>.Instance().Power);
            }
            _bNeedRestart = true;
            // This callback only tears the game down. The actual restart waits for the
            // destroy-complete event.
            ISingleton<LoadingPanelMgr>.Instance().StartLoading(100, delegate()
            {
                ISingleton<GameControl>.Instance().ClearData();
                ISingleton<GameControl>.Destroy();
            }, UIWindowID.EN_UIWID_BATTLE_PANEL, false, true);
            SDKController.GetSingleton().LevelFailDataEye("玩家重开关卡");
            SDKController.GetSingleton().LevelBeginDataEye();
        }
        SDKController.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickPausePanelRestart, string.Empty);
        if (SDKController.GetSingleton().bEnableKTPlay)
        {
            ISingleton<ShowKTPlayPanelMgr>.Instance().HideKTPlayButton();
        }
    }

    void OnClickExit(GameObject go)
    {
        // Time must run again here, or the scaled WaitForSeconds in OnComplete would never finish.
        Time.timeScale = 1;
        _bNeedExit = true;
        ISingleton<LoadingPanelMgr>.Instance().StartLoading(100, delegate()
        {
            ISingleton<GameControl>.Instance().ClearData();
            ISingleton<GameControl>.Destroy();
        }, UIWindowID.EN_UIWID_BATTLE_PANEL, false, true);
        SDKController.GetSingleton().LevelFailDataEye("玩家退出关卡");
        SDKController.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickPausePanelExitLevel, string.Empty);
        if (SDKController.GetSingleton().bEnableKTPlay)
        {
            ISingleton<ShowKTPlayPanelMgr>.Instance().HideKTPlayButton();
        }
    }

    void OnGameDestroyComplete()
    {
        // Destroy events not caused by this panel's Restart or Exit are ignored.
        if (!_bNeedRestart && !_bNeedExit) return;
        StartCoroutine(OnComplete());
    }

    IEnumerator OnComplete()
    {
        yield return new WaitForSeconds(1.0f);

        // Restart is checked before Exit. Each flag is cleared before it is acted on, so a later
        // destroy event does not repeat the action.
        if (_bNeedRestart)
        {
            _bNeedRestart = false;
            ISingleton<GameControl>.Instance().Restart();
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_PAUSE_PANEL, true, false);
        }
        else if (_bNeedExit)
        {
            _bNeedExit = false;
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_PAUSE_PANEL, true, false);
            // After quitting, the main menu and level select are shown, and the KTPlay button
            // comes back if it is enabled.
            ISingleton<MainMenuPanelMgr>.Instance().ShowMainMenuPanel();
            ISingleton<SelectLevelPanelMgr>.Instance().ShowSelectLevelPanelNoChapter();
            if (SDKController.GetSingleton().bEnableKTPlay)
            {
                ISingleton<ShowKTPlayPanelMgr>.Instance().ShowKTPlayButton();
            }
        }
    }

}
