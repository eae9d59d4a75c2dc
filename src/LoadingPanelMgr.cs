/*
 * Tracks a step counter for the loading screen and turns it into a progress value from 0 to 1.
 * StartLoading resets the state, shows the loading window, and stores either a target window or a
 * result callback. LoadingPanel then calls OverCurrLoading every frame and reads the callbacks
 * when loading completes. Progress changes and completion are announced through Messenger
 * broadcasts.
 */
using System;

public class LoadingPanelMgr : ISingleton<LoadingPanelMgr>
{
    private int _nMaxNumber = 100;
    private int _nCurrNumber = 1;
    private bool _bAutoFinish = false;
    private float _fProgress = 0.0f;
    private UIWindowID _windowID;
    private Action _startCallback;
    private Action<object> _callback;
    private object _obj;

    public LoadingPanelMgr()
    {
    }

    public int MaxNumber
    {
        get { return _nMaxNumber; }
    }
    public int CurrNumber
    {
        get { return _nCurrNumber; }
    }

    public float Progress
    {
        get { return _fProgress; }
        // Broadcasts only when the value actually changes, so repeated GetProgress calls at the
        // same step do not resend it.
        private set
        {
            if (_fProgress != value)
            {
                _fProgress = value;
                Messenger.Broadcast<float>(UIEventType.EN_UI_LOADING_PROGRESS_CHANGE, _fProgress);
            }
        }
    }
    public UIWindowID WindowID
    {
        get {return _windowID;}
    }
    public Action StartCallback
    {
        get {return _startCallback;}
    }
    public Action<object> Callback
    {
        get { return _callback; }
    }
    public object Obj
    {
        get { return _obj; }
    }

    private void initData()
    {
        _nMaxNumber = 100;
        _nCurrNumber = 1;
        _bAutoFinish = false;
        _fProgress = 0.0f;
        _windowID = UIWindowID.EN_UIWID_NULL;
        _callback = null;
        _obj = null;
    }

    public void StartLoading(int nMaxNumber, Action startCallback, UIWindowID id, bool bAutoFinish = false, bool bAddWindow = false)
    {
        initData();
        if (bAddWindow)
        {
            ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_LOADING_PANEL, 0, false, true);
        }
        else
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_LOADING_PANEL, true, false, true, true);
        }

        // This overload leaves the result callback null, so once loading completes LoadingPanel
        // opens the window with this ID.
        _nMaxNumber = nMaxNumber;
        _startCallback = startCallback;
        _windowID = id;
        _bAutoFinish = bAutoFinish;
        GetProgress();
    }

    public void StartLoading(int nMaxNumber, Action startCallback, Action<object> callback, bool bAutoFinish = false, bool bAddWindow = false)
    {
        initData();

         if (bAddWindow)
        {
            ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_LOADING_PANEL, 0, false, true);
        }
        else
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_LOADING_PANEL, true, false, true, true);
        }

        _nMaxNumber = nMaxNumber;
        _startCallback = startCallback;
        // This overload leaves WindowID at EN_UIWID_NULL, so completion goes through the callback
        // instead.
        _callback = callback;
        _bAutoFinish = bAutoFinish;
        GetProgress();
    }

    public void OverCurrLoading()
    {
        // Trace with max 100: the counter goes 1, 6, ..., 96, each frame publishing progress
        // before adding 5, and then reaches 101. Without auto-finish it stops there at 0.96 until
        // LoadCompleted is called. With auto-finish, the next frame sees 101 > 100 and completes.
        if (!_bAutoFinish && _nCurrNumber > _nMaxNumber - 1)
        {
            return;
        }

        if (_nCurrNumber > _nMaxNumber)
        {
            // Auto-finish is cleared so that later frames, now at step 100, take the early return
            // instead of completing again.
            _bAutoFinish = false;
            LoadCompleted();
            return;
        }
        else
        {
            GetProgress();
        }

        _nCurrNumber += 5;
    }

    public void LoadCompleted(object obj = null)
    {
        // Setting the counter to the maximum forces progress to exactly 1 before the completion
        // broadcast. obj is stored so LoadingPanel can pass it to the callback.
        _nCurrNumber = _nMaxNumber;
        _obj = obj;
        GetProgress();

        Messenger.Broadcast(UIEventType.EN_UI_LOADING_PROGRESS_COMPLETED);
    }

    public float GetProgress()
    {
        // The integer step is converted to float before dividing, so step 51 of 100 gives 0.51.
        // Assigning through Progress triggers the change broadcast.
        return Progress = (float)_nCurrNumber / _nMaxNumber;
    }
}
