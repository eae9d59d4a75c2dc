/*
 * Displays loading progress driven by LoadingPanelMgr. While enabled, it hides the level and hero
 * roots, polls the manager every frame through OverCurrLoading, and mirrors the manager's progress
 * broadcasts on the slider. Half a second after enabling, it runs the manager's start callback.
 * Half a second after the completion broadcast, it either invokes the result callback or opens the
 * target window, then unpauses the game and broadcasts EN_ON_LOADING_COMPLETE.
 */
using UnityEngine;
using System.Collections;

public class LoadingPanel : BaseWindow
{
    public UISlider sliderProgressBar;
    private bool _bInitListener;
    public UISprite sprLogo;
    public GameObject goUnicomPanel;

    public LoadingPanel()
    { }

    void Awake()
    {
        // Seeds the slider with the manager's current step count, which StartLoading resets to 1
        // before showing this window.
        sliderProgressBar.value = ISingleton<LoadingPanelMgr>.Instance().CurrNumber;
        initUI();
    }

    void initUI()
    {
        sprLogo.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("LoadingPanel_sprLogo");
    }

    void OnEnable()
    {
        // The level and hero roots are hidden during loading and reactivated in OnDisable; either
        // may be null and is then skipped.
        if (ISingleton<GameControl>.Instance().LevelRoot != null)
        {
            ISingleton<GameControl>.Instance().LevelRoot.gameObject.SetActive(false);
        }
        if (ISingleton<GameControl>.Instance().HeroRoot != null)
        {
            ISingleton<GameControl>.Instance().HeroRoot.gameObject.SetActive(false);
        }
        addListener();

        StartLoadingCallback();
    }

    void OnDisable()
    {
        if (ISingleton<GameControl>.Instance().LevelRoot != null)
        {
            ISingleton<GameControl>.Instance().LevelRoot.gameObject.SetActive(true);
        }
        if (ISingleton<GameControl>.Instance().HeroRoot != null)
        {
            ISingleton<GameControl>.Instance().HeroRoot.gameObject.SetActive(true);
        }
        removeListener();
    }

    void Update()
    {
        // Each frame advances the manager's step counter by 5 until it reaches the end, and the
        // resulting progress broadcast is what UpdateProgressBarValue shows.
        ISingleton<LoadingPanelMgr>.Instance().OverCurrLoading();
    }

    private void addListener()
    {
        if (_bInitListener)
        {
            return;
        }

        _bInitListener = true;
        Messenger.AddListener<float>(UpdateProgressBarValue, UIEventType.EN_UI_LOADING_PROGRESS_CHANGE);
        Messenger.AddListener(LoadCompletedCallback, UIEventType.EN_UI_LOADING_PROGRESS_COMPLETED);
    }

    private void removeListener()
    {
        if (!_bInitListener)
        {
            return;
        }


        _bInitListener = false;
        Messenger.RemoveListener<float>(UpdateProgressBarValue, UIEventType.EN_UI_LOADING_PROGRESS_CHANGE);
        Messenger.RemoveListener(LoadCompletedCallback, UIEventType.EN_UI_LOADING_PROGRESS_COMPLETED);
    }

    private void UpdateProgressBarValue(float fValue)
    {
        if (sliderProgressBar != null)
        {
            sliderProgressBar.value = fValue;
        }
    }

    private void LoadCompletedCallback()
    {
        // The coroutine is started by its name, so renaming WaitMoment breaks this call without a
        // compile error.
        StartCoroutine("WaitMoment");
    }

    private IEnumerator WaitMoment()
    {
        Logger.Info("WaitMoment");
        yield return new WaitForSeconds(0.5f);

        // A result callback takes priority: it receives the object passed to LoadCompleted, and
        // then the panel closes. Otherwise the panel closes and the stored window opens, unless
        // WindowID is EN_UIWID_NULL, in which case the panel is not closed here.
        if (ISingleton<LoadingPanelMgr>.Instance().Callback != null)
        {
            ISingleton<LoadingPanelMgr>.Instance().Callback(ISingleton<LoadingPanelMgr>.Instance().Obj);
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_LOADING_PANEL, true, true);
        }
        else
        {
            if (ISingleton<LoadingPanelMgr>.Instance().WindowID != UIWindowID.EN_UIWID_NULL)
            {
                ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_LOADING_PANEL, true, true);
                ISingleton<UIWindowManager>.Instance().ShowWindow(ISingleton<LoadingPanelMgr>.Instance().WindowID, true, false, true, true);
            }
        }

        // This runs in every branch after the wait, so the game is unpaused even when neither a
        // callback nor a window is set.
        ISingleton<GameDataManager>.Instance().IsPauseGame = false;
        Messenger.Broadcast(SystemEventType.EN_ON_LOADING_COMPLETE);
    }

    private void StartLoadingCallback()
    {
        StartCoroutine("WaitStart");
    }

    private IEnumerator WaitStart()
    {
        // Because of the 0.5 second delay, StartCallback is read after StartLoading has finished
        // assigning it, even though the window is shown before that assignment.
        yield return new WaitForSeconds(0.5f);

        if (ISingleton<LoadingPanelMgr>.Instance().StartCallback != null)
        {
            ISingleton<LoadingPanelMgr>.Instance().StartCallback();

        }
    }
}
