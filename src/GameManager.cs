/*
 * Drives the shared GameObjectManager from Unity's Update until Stop is called, adds a TouchEvent
 * component when it starts and destroys it when the object goes away, then broadcasts
 * EN_GAME_DESTROY_COMPLETE. While enabled it listens for chest-open-finished, which shows the win
 * panel with the score and stars from GameDataManager, and for countdown-complete, which calls
 * ReturnLevel.
 */
using UnityEngine;

/// <summary>
/// Description: 游戏管理
/// </summary>
public class GameManager : MonoBehaviour {

    private bool _bInitListener = false;

    private bool _isupdate = true;

    void Start()
    {
        _isupdate = true;

        gameObject.AddComponent<TouchEvent>();
    }

	
	void Update () 
    {
        if(_isupdate)
        {
            ISingleton<GameObjectManager>.Instance().Update();
        }
	}

    public void Stop()
    {
        _isupdate = false;
    }

    void OnDestroy()
    {
        Destroy(gameObject.GetComponent<TouchEvent>());

        Messenger.Broadcast(SystemEventType.EN_GAME_DESTROY_COMPLETE);
    }


    #region EventListen

    void OnEnable()
    {
        AddListener();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    private void AddListener()
    {
        // The flag keeps enable and disable in pairs, so repeated OnEnable calls never register
        // the handlers twice and RemoveListener without a prior add does nothing.
        if (_bInitListener) return;
        _bInitListener = true;

        Messenger.AddListener<ChestType>(OnOpenChestFinish, UIEventType.EN_UI_OPENCHEST_FINISH);
        Messenger.AddListener(OnCountDownComplete, UIEventType.EN_UI_COUNT_DOWN_COMPLETE);
    }

    private void RemoveListener()
    {
        if (!_bInitListener) return;
        _bInitListener = false;

        Messenger.RemoveListener<ChestType>(OnOpenChestFinish, UIEventType.EN_UI_OPENCHEST_FINISH);
        Messenger.RemoveListener(OnCountDownComplete, UIEventType.EN_UI_COUNT_DOWN_COMPLETE);
    }


    //宝箱结束
    private void OnOpenChestFinish(ChestType type)
    {

        GameDataManager gData = ISingleton<GameDataManager>.Instance();
        ISingleton<ResultPanelMgr>.Instance().ShowWinPanel(gData.GetScore(), gData.GetStar(), type);
    }

    //倒计时结束
    private void OnCountDownComplete()
    {
        ISingleton<GameControl>.Instance().ReturnLevel();
    }


    #endregion
}
