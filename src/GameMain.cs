/*
 * Entry object that lives across scene loads. Start builds GameInit (which adds its listeners),
 * initialises the modules, caps the frame rate at 30, sets the language, checks the saved player
 * data, asks the store about the orders left pending at the last quit and then starts loading.
 * OnDestroy undoes this setup. Player data is saved on pause and on quit and checked again when
 * focus returns.
 */
using UnityEngine;
using GALNELOR;

/// <summary>
/// 游戏入口
/// </summary>
public class GameMain : MonoBehaviour
{
    private GameInit gameInit_;
    public Transform UIRoot_;
    public LanguageType languageType;

    //游戏开始
    void Start()
    {
		// Kept alive across scenes, so the teardown in OnDestroy runs only when this object itself
		// is destroyed.
		DontDestroyOnLoad(this);
		gameInit_ = new GameInit ();
	
		//逻辑启动
        ModuleAgents.Initialize();
		MonoSingleton<SkillEventHelper>.GetSingleton();
		Application.targetFrameRate = 30;

		//语言设置
		ISingleton<LocalizationMgr>.Instance().SetLanguageType(languageType);

        //检查玩家数据
        ISingleton<UserInfoMgr>.Instance().CheckData();

		//查询上次退出时留下的漏单
		MonoSingleton<RootManager>.GetSingleton().StartQueryPay();

		if (gameInit_.Init()) {
			Logger.i ("游戏初始化成功！");
		} else {
			Logger.i ("游戏初始化失败!");
		}
    }

    void OnDestroy()
    {
        Logger.i("DestroyAll");

        gameInit_.RemoveListener();
        gameInit_ = null;

        ISingleton<UIWindowManager>.Destroy();
        
        ModuleAgents.Uninitialize();

        MonoSingleton<SkillEventHelper>.SafeRelease();
	}

    public void OnApplicationFocus(bool focus)
    {
        if(focus == true)
        {
            //检查玩家数据
            ISingleton<UserInfoMgr>.Instance().CheckData();
        }
    }

    public void OnApplicationPause(bool ispause)
    {
        Logger.i("Pause == " + ispause);
        if (ispause == true)
        {
            //玩家数据从缓冲区写入硬盘
            ISingleton<UserInfoMgr>.Instance().SaveData();
        }
    }

    
	void OnApplicationQuit()
	{
        Logger.i("OnApplicationQuit");

        //玩家数据从缓冲区写入硬盘
		ISingleton<UserInfoMgr>.Instance().SaveData();

		// Pending orders are stored under OldOrderId as a string. Nothing is written when the list
		// is empty.
		if (MonoSingleton<RootManager>.GetSingleton().OrderList.Count != 0) 
		{
			PlayerPrefs.SetString("OldOrderId", MonoSingleton<RootManager>.GetSingleton().GetOldOrderStr());
		}
	}
}
