/*
 * Runs startup loading as a chain of events. The loading screen's start callback loads the first
 * config table, and each EN_CONFIG_COMPLETE names the table that finished so the next one can be
 * started, until the last table broadcasts that all configs are done. That event sets the config
 * flag and calls InitSound, and SoundComplete then calls InitUI. LoadCompleted is called only once
 * the config, sound and UI flags are all set, and the loading screen's finish callback shows the
 * main screen. Listeners are added in the constructor and must be removed with RemoveListener
 * before the instance is dropped.
 */
using UnityEngine;
using DG.Tweening;
using GALNELOR;

public class GameInit
{
    //是否初始化表数据成功
    private bool _bInitConfig;
    //是否初始化声音成功
    private bool _bInitSound;
    //是否初始化ui成功
    private bool _bInitUI;

    public GameInit()
    {
        Messenger.AddListener(ResConfigDownLoadCallBack, SystemEventType.EN_ALLCONFIG_RESCOURSE_COMPLETE);
        Messenger.AddListener(SoundComplete, SystemEventType.EN_SOUND_COMPLETE);
        Messenger.AddListener(UIComplete, SystemEventType.EN_UI_RESCOURSE_COMPLETE);
        Messenger.AddListener<object>(OnConfigComplete, SystemEventType.EN_CONFIG_COMPLETE);
    }

    public void RemoveListener()
    {
        Messenger.RemoveListener(ResConfigDownLoadCallBack, SystemEventType.EN_ALLCONFIG_RESCOURSE_COMPLETE);
        Messenger.RemoveListener(SoundComplete, SystemEventType.EN_SOUND_COMPLETE);
        Messenger.RemoveListener(UIComplete, SystemEventType.EN_UI_RESCOURSE_COMPLETE);
        Messenger.RemoveListener<object>(OnConfigComplete, SystemEventType.EN_CONFIG_COMPLETE);
    }

    /// <summary>
    /// Clears all three flags so that a repeated Init waits for a fresh config, sound and UI pass,
    /// then starts loading. Always returns true.
    /// </summary>
    public bool Init()
    {
        _bInitConfig = false;
        _bInitSound = false;
        _bInitUI = false;
        OnStartLoading();

        // Runs after loading has been queued, and only when the SDK controller's enable flag is
        // set. It shows that panel and then turns that service's notifications off.
        if (MonoSingleton<SDKController>.GetSingleton().bEnableKTPlay)
        {
            FYDebug.Log("OnShowKTPlayPanel!");
            ISingleton<ShowKTPlayPanelMgr>.Instance().ShowKTPlayPanel();
            MonoSingleton<SDKController>.GetSingleton().setNotificationEnableKT(false);
        }
        return true;

    }

    /// <summary>
    /// 资源加载和初始化
    /// </summary>
    private void OnStartLoading()
    {
        // The 100 and the two false flags are passed straight to StartLoading. The start callback
        // loads SceneConfig, the first link in the config chain, and the finish callback fades in
        // the main screen.
        ISingleton<LoadingPanelMgr>.Instance().StartLoading(100,
            () =>
            {
                ISingleton<SceneConfig>.Instance().LoadResource();
            },
            (args) =>
            {
                //加载过界面后显示主界面
                ISingleton<MainScenePanelMgr>.Instance().ShowMainScenePanelWithAlphaAnim(()=> { });
            },
            false, false
        );
    }

    /// <summary>
    /// 配置文件现在开始初始化
    /// </summary>
    /// <param name="config">Config.</param>
    private void OnConfigComplete(object config)
    {
        // The order of these branches is the load order: each finished config starts exactly one
        // successor, and DialogueConfigMgr ends the chain. A config whose type is not listed here,
        // or one that never reports completion, stops the chain, so the config flag and
        // LoadCompleted are never reached. To add a table, point its predecessor's branch at it
        // and add a branch that starts the next one.
        if (config is SceneConfig)
        {
            ISingleton<EnemyConfig>.Instance().LoadResource(); 
        }
        else if (config is EnemyConfig)
        {
            ISingleton<GoodsConfig>.Instance().LoadResource();          
        }
        else if (config is GoodsConfig)
        {
            ISingleton<NatureConfig>.Instance().LoadResource();
        }
        else if (config is NatureConfig)
        {
            ISingleton<EffectConfig>.Instance().LoadResource();
        }
        else if (config is EffectConfig)
        {
            ISingleton<HeroConfig>.Instance().LoadResource();
        }
        else if (config is HeroConfig)
        {
            ISingleton<HeroAbilityConfigMgr>.Instance().LoadResource();
        }
        else if (config is HeroAbilityConfigMgr)
        {
            ISingleton<SelectHeroConfigMgr>.Instance().LoadResource();
        }
        else if (config is SelectHeroConfigMgr)
        {
            ISingleton<SelectLevelConfigMgr>.Instance().LoadResource();
        }
        else if (config is SelectLevelConfigMgr)
        {
            ISingleton<SoundConfig>.Instance().LoadResource();
        }
        else if (config is SoundConfig)
        {
            ISingleton<BuyDiamondConfigMgr>.Instance().LoadResource();
        }
        else if (config is BuyDiamondConfigMgr)
        {
            ISingleton<BuyPowerConfigMgr>.Instance().LoadResource();
        }
        else if (config is BuyPowerConfigMgr)
        {
            ISingleton<LoginRewardConfigMgr>.Instance().LoadResource();
        }
        else if (config is LoginRewardConfigMgr)
        {
            ISingleton<AchievementConfigMgr>.Instance().LoadResource();
        }
        else if (config is AchievementConfigMgr)
        {
            ISingleton<InstanceConfigMgr>.Instance().LoadResource();
        }
        else if (config is InstanceConfigMgr)
        {
            ISingleton<PathConfigMgr>.Instance().LoadResource();
        }
        else if (config is PathConfigMgr)
        {
            ISingleton<DropOutConfigMgr>.Instance().LoadResource();
        }
        else if (config is DropOutConfigMgr)
        {
            ISingleton<AlbumConfigMgr>.Instance().LoadResource();
        }
        else if (config is AlbumConfigMgr)
        { 
            ISingleton<ChestConfigMgr>.Instance().LoadResource();
        }
        else if (config is ChestConfigMgr)
        { 
            ISingleton<FragmentNumConfigMgr>.Instance().LoadResource();
        }
        else if (config is FragmentNumConfigMgr)
        {
            ISingleton<FragmentTypeConfigMgr>.Instance().LoadResource();
        }
        else if (config is FragmentTypeConfigMgr)
        {
            ISingleton<KeyConfigMgr>.Instance().LoadResource();
        }
        else if (config is KeyConfigMgr)
        {
            ISingleton<ChapterConfigMgr>.Instance().LoadResource();
        }
        else if (config is ChapterConfigMgr)
        {
            ISingleton<ChestDetailConfigMgr>.Instance().LoadResource();
        }
        else if (config is ChestDetailConfigMgr)
        {
            ISingleton<LevelLinesConfig>.Instance().LoadResource();
        }
        else if (config is LevelLinesConfig)
        {
            ISingleton<ChestNormalConfigMgr>.Instance().LoadResource();
        }
        else if (config is ChestNormalConfigMgr)
        {
            ISingleton<DialogueConfigMgr>.Instance().LoadResource();
        }
        else if (config is DialogueConfigMgr)
        {
            // The last table is done, so hand over to InitAllCoreManagers.
            InitAllCoreManagers();
        }
    }

    /// <summary>
    /// 当所有需要预加载之外的初始化完成时，开始实际需要的预加载
    /// </summary>
    /// <returns><c>true</c>, if all core managers was inited, <c>false</c> otherwise.</returns>
    public bool InitAllCoreManagers()
    {
        // The broadcast below is what runs ResConfigDownLoadCallBack on this object. The three SDK
        // controller calls then pass on the diamond, power and star counts. Always returns true.
        Logger.Info("InitAllCoreManagers");
        //所有配置加载完成发出消息
        Messenger.Broadcast(SystemEventType.EN_ALLCONFIG_RESCOURSE_COMPLETE);
       
        //for eye
        MonoSingleton<SDKController>.GetSingleton().SetDiamondNumDataEye();
        MonoSingleton<SDKController>.GetSingleton().SetPowerNumDataEye();
        MonoSingleton<SDKController>.GetSingleton().SetStarNumDataEye();
       
        return true;
    }

    /// <summary>
    /// 所有配置文件加载完成回调
    /// </summary>
    void ResConfigDownLoadCallBack()
    {
        Logger.Info("ResConfigDownLoadCallBack");

        // The config flag must be set before sound and UI finish, because both completion handlers
        // require it. The current chapter ID is recorded with the SDK before sound loading starts.
        _bInitConfig = true;

        //SDK.
        string arg = ISingleton<UserInfoMgr>.Instance().NewChapterID.ToString();
        MonoSingleton<SDKController>.Instance.OnRecord(arg);
        
        ISingleton<GameControl>.Instance().InitSound();
    }

    /// <summary>
    /// 声音加载完了
    /// </summary>
    void SoundComplete()
    {
        // Sound finishing is the only place UI loading starts. SoundComplete and UIComplete both
        // test all three flags, so LoadCompleted is called by whichever handler sees them all set.
        _bInitSound = true;

        ISingleton<UIWindowManager>.Instance().InitUI();

        if (_bInitConfig && _bInitUI && _bInitSound)
        {
            ISingleton<LoadingPanelMgr>.Instance().LoadCompleted(null);
        }
    }

    /// <summary>
    /// ui加载完了
    /// </summary>
    void UIComplete()
    {
        _bInitUI = true;

        if(_bInitConfig && _bInitUI && _bInitSound)
        {
            ISingleton<LoadingPanelMgr>.Instance().LoadCompleted(null);
        }
    }
 
    /// <summary>
    /// Loads the given level through GameControl with the first argument fixed at 1.
    /// </summary>
    public void EnterLevel(int LevelID)
    {
        ISingleton<GameControl>.Instance().LoadLevel(1, LevelID);
    }
}
