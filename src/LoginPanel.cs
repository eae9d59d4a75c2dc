/*
 * Login screen: shows a localized logo and button labels, tracks login state in UserInfoMgr, and
 * shows SDK tip messages briefly. Pressing login, or a successful login event, calls InitGame.
 * InitGame starts the loading screen with 100 steps, loads scene resources from its start
 * callback, and names the cutscene window as the one to open afterwards. A failed login event
 * resets the state and re-enables only the login button.
 */
using UnityEngine;

public class LoginPanel : BaseWindow
{
    public UIButton btnLoginIn;
    public UIButton btnLoginOut;
    public UISprite sprLogo;
    public UILabel labTips;

    private bool _bInitListener;

    private bool _bIsSupportLogin;  

    public LoginPanel()
    { }

    void Awake()
    {
        initUI();
    }

    void initUI()
    {
        sprLogo.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("LoadingPanel_sprLogo");
        UILabel labLoginIn = btnLoginIn.GetComponentInChildren<UILabel>();
        if (labLoginIn != null)
        {
            labLoginIn.text = ISingleton<LocalizationMgr>.Instance().GetString("UILoginPanel_LoginIn");
        }

        UILabel labLoginOut = btnLoginOut.GetComponentInChildren<UILabel>();
        if (labLoginOut != null)
        {
            labLoginOut.text = ISingleton<LocalizationMgr>.Instance().GetString("UILoginPanel_LoginOut");
        }

        // If the SDK reports login support, the state is forced to 1 before the logout button's
        // enabled state is set from it.
        if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().GetKTSuppoutLoginState())
        {
            ISingleton<UserInfoMgr>.Instance().LoginState = 1;
        }


        if (ISingleton<UserInfoMgr>.Instance().LoginState == 0)
        {
            btnLoginOut.isEnabled = false;
        }
        else
        {
            btnLoginOut.isEnabled = true;
        }
    }

    void OnEnable()
    {
        addListener();
        initLogin();
    }

    void OnDisable()
    {
        removeListener();
    }

    private void initLogin()
    { 
    }

    private void addListener()
    {
        if (_bInitListener)
        {
            return;
        }

        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnLoginIn, OnClickBtnLoginIn, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnLoginOut, OnClickBtnLoginOut, "effect_click_btn");
        Messenger.AddListener<string>(OnLoginTipsChange, UIEventType.EN_UI_SDKTIPS);
        Messenger.AddListener<bool>(OnLoginResultChange, UIEventType.EN_UI_SDK_LOGIN_CHANGE);
    }

    private void removeListener()
    {
        if (!_bInitListener)
        {
            return;
        }

        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnLoginIn);
        UtilityFunction.RemoveButtonClickListener(btnLoginOut);

        Messenger.RemoveListener<string>(OnLoginTipsChange, UIEventType.EN_UI_SDKTIPS);
        Messenger.RemoveListener<bool>(OnLoginResultChange, UIEventType.EN_UI_SDK_LOGIN_CHANGE);
    }

    private void OnClickBtnLoginIn(GameObject go)
    {
        InitGame();
    }

    private void OnClickBtnLoginOut(GameObject go)
    {
    }

    private void OnLoginTipsChange(string strTips)
    {
        if (string.IsNullOrEmpty(strTips))
        {
            labTips.gameObject.SetActive(false);
        }
        else
        {
            labTips.gameObject.SetActive(true);
            labTips.text = strTips;
        }

        // Cancelling first restarts the 2-second timer on each new tip, so the label hides 2
        // seconds after the latest message. Invoke uses the method name, so Attenuation must keep
        // that name.
        CancelInvoke("Attenuation");
        Invoke("Attenuation", 2.0f);
    }

    private void Attenuation()
    {
        labTips.gameObject.SetActive(false);
    }
    private void OnLoginResultChange(bool bSuccess)
    {
        if (bSuccess)
        {
            ISingleton<UserInfoMgr>.Instance().LoginState = 1;
            InitGame(); 
        }
        else
        {
            // A failure disables logout and re-enables login so the player can retry.
            ISingleton<UserInfoMgr>.Instance().LoginState = 0;
            btnLoginOut.isEnabled = false;
            btnLoginIn.isEnabled = true;
        }
    }

    private void InitGame()
    {       
        // Auto-finish is off, so the loading screen holds at 0.96 until
        // LoadingPanelMgr.LoadCompleted is called. Passing false for bAddWindow shows the panel
        // through ShowWindow rather than AddShowWindow.
        ISingleton<LoadingPanelMgr>.Instance().StartLoading(
            100,
            () => 
            {
                ISingleton<SceneConfig>.Instance().LoadResource();
            },
        UIWindowID.EN_UIWID_CUTSCENES_PANEL, false, false);
    }
}
