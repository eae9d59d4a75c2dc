/*
 * Main scene window that wires its buttons and toggles to handlers while enabled and plays an
 * entry effect chosen by MainScenePanelMgr's type. Awake builds the delegates and syncs the sound
 * toggles before OnEnable registers them, and OnDisable unregisters the same instances. Pressing
 * start runs the book-open animation and shows the level-select and main-menu panels. Messenger
 * events for the end of the book's open and close animations then either close this panel or close
 * the other panels and restore this one. Both the fade path and the book-close path finish by
 * resetting depth and particles and by queuing the login-reward window when sign-in is available.
 */
using UnityEngine;
using GALNELOR;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
public class MainScenePanel : BaseWindow 
{
	   #region//突出功能
    public UIButton btnStart;
    public UIButton btnGoldFinger;
    #endregion

       #region//动画相关
    public UIViewport bookViewport;
    public GameObject goBook;
    public BookController bookController;
    public GameObject goMask;
     #endregion
    #region//Menu设置相关
    public UIToggle togMusic;
    public UIToggle togEffect;
    public UIButton btnAbout;
    public UIButton btnMore;
    #endregion

    
    #region//按钮回调
    /// <summary>
    /// Kept as fields so RemvoveListener can pass the same instances that AddListener registered.
    /// </summary>
    private EventDelegate _edBtnStart;
    private EventDelegate _edClickMusic;
    private EventDelegate _edClickEffect;
    #endregion
    /// <summary>
    /// Guards against registering or removing listeners twice when enable and disable calls are
    /// unbalanced.
    /// </summary>
    private bool _bInitListener = false;
    void Awake()
    {
        // Runs before the first OnEnable, so the delegates exist by the time AddListener uses
        // them.
        InitData();
    }
    void Start()
    {

        SoundManager.Instance().PlayBackgroundAudio("music_mainscene", true);
       
        // Expects a sibling named "UI_Camera" that carries a Camera under this panel's parent.
        bookViewport.sourceCamera = transform.parent.FindChild("UI_Camera").GetComponent<Camera>();
       
        if (SDKController.GetSingleton().bEnableKTPlay == true)
        {
            SDKController.GetSingleton().setNotificationEnableKT(true);
        }

        if (SDKController.GetSingleton().bEnableYiJieSDK == true)
        {
            bool bEnableYiJieSound = SDKController.GetSingleton().IsYiJieMusicEnabled();

            if (bEnableYiJieSound == true)
            {
                Debug.Log("打开易接的音效接口!");

            }
            else
            {
                Debug.Log("关闭易接的音效接口!");

            }

        }
       

    }
    void OnEnable()
    {
        AddListener();
        InitUI();
    }
    void OnDisable()
    {
        RemvoveListener();
    }
    void InitData()
    {
        _edBtnStart=new EventDelegate(OnClickBtnStart);
        _edClickMusic=new EventDelegate(OnClickMusic);
        _edClickEffect=new EventDelegate(OnClickEffect);


        // The toggles are inverted: a checked toggle means the sound is off. With background music
        // on, togMusic starts unchecked; its onChange handler is not attached yet, so this
        // assignment does not reach OnClickMusic.
        togMusic.value = ! SoundManager.Instance().IsOpenBackground_;
        togEffect.value = !  SoundManager.Instance().IsOpenEffect_;


        
    }
    void AddListener()
    {
        if(_bInitListener==true)
            return;
        _bInitListener=true;
        EventDelegate.Add(btnStart.onClick, _edBtnStart);
        EventDelegate.Add(togMusic.onChange, _edClickMusic);
        EventDelegate.Add(togEffect.onChange, _edClickEffect);

        UtilityFunction.AddToggleClickListener(togMusic);
        UtilityFunction.AddToggleClickListener(togEffect);

        UtilityFunction.AddButtonClickListener(btnAbout,OnClickAbout );
        UtilityFunction.AddButtonClickListener(btnMore, OnClickMore);

        // btnGoldFinger uses UIEventListener directly; RemvoveListener detaches the same handler
        // with -=.
        UIEventListener.Get(btnGoldFinger.gameObject).onClick += OnClickBtnGoldFinger;

         // 监听UI事件
        Messenger.AddListener(OnBookAnimComplete, UIEventType.EN_UI_BOOK_ANIM_END);
        Messenger.AddListener(OnBookCloseAnimComplete, UIEventType.EN_UI_BOOK_CLOSE_ANIM_END);


    }
    void RemvoveListener()
    {
        if(_bInitListener==false)
            return;
        _bInitListener=false;
        EventDelegate.Remove(btnStart.onClick, _edBtnStart);
        EventDelegate.Remove(togMusic.onChange, _edClickMusic);
        EventDelegate.Remove(togEffect.onChange, _edClickEffect);

        UtilityFunction.RemoveToggleClickListener(togMusic);
        UtilityFunction.RemoveToggleClickListener(togEffect);

        UtilityFunction.RemoveButtonClickListener(btnAbout);
        UtilityFunction.RemoveButtonClickListener(btnMore);

        UIEventListener.Get(btnGoldFinger.gameObject).onClick -= OnClickBtnGoldFinger;

        Messenger.RemoveListener(OnBookAnimComplete, UIEventType.EN_UI_BOOK_ANIM_END);
        Messenger.RemoveListener(OnBookCloseAnimComplete, UIEventType.EN_UI_BOOK_CLOSE_ANIM_END);
    }
    void InitUI()
    {

        UIPanel mPanel=transform.GetComponent<UIPanel>();
        
        // Book entry fades in over 1 s after a 1 s delay, with particles closed and the start
        // button hidden; this branch never calls animCompleteCallback.
        if(mPanel!=null&& MainScenePanelMgr.Instance().type==MainScenePanelAnimType.kAlphaWithBook)
        {
            mPanel.alpha=0f;
            DOTween.To(x =>{
                mPanel.alpha = x;
            }, 0, 1.0f, 1.0f).SetDelay(1.0f);
            UIParticleSystemControl uiParticleSysCtr = transform.GetComponent<UIParticleSystemControl>();
            if (uiParticleSysCtr != null)
            {
                uiParticleSysCtr.CloseAllUIParticle();
            }
            btnStart.gameObject.SetActive(false);
        }

        // Plain fade lasts 1 s with no delay, then runs the manager's callback and
        // OnAplhaAnimComplete. These tweens lack SetUpdate(true), so they follow Time.timeScale.
        if (mPanel != null && MainScenePanelMgr.Instance().type == MainScenePanelAnimType.kAlpha)
        {
            mPanel.alpha = 0f;
            DOTween.To(x => {
                mPanel.alpha = x;
            }, 0, 1.0f, 1.0f).OnComplete(() => {

                if (MainScenePanelMgr.Instance().animCompleteCallback!=null)
                    MainScenePanelMgr.Instance().animCompleteCallback();
                OnAplhaAnimComplete();
            });

            UIParticleSystemControl uiParticleSysCtr = transform.GetComponent<UIParticleSystemControl>();
            if (uiParticleSysCtr != null)
            {
                uiParticleSysCtr.CloseAllUIParticle();
            }
            
        }

        // With no entry effect the login-reward window is queued right away; kAlpha queues it in
        // OnAplhaAnimComplete instead.
        if (MainScenePanelMgr.Instance().type == MainScenePanelAnimType.kNone&& UserInfoMgr.Instance().CanSignIn())
        {
            UIWindowManager.Instance().AddShowWindow(UIWindowID.EN_UIWID_LOGINREWARD_PANEL);

        }

        
        
        
    }
    void OnClickBtnStart()
    {
        SoundManager.Instance().PlayAudio("effect_open_book");
        BookOpenAnimStart();

        // These panels are shown while the book opens; OnBookAnimComplete later closes this panel.
        SelectLevelPanelMgr.Instance().ShowSelectLevelPanelWithAlphaAnim(null);
        MainMenuPanelMgr.Instance().ShowMainMenuPanelWithAlpha();

        MonoSingleton<SDKController>.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickOpenBook, string.Empty);

        
    }

    void OnBookAnimComplete()
    {
        // Raised through Messenger when the book-open animation ends.
        UIWindowManager.Instance().CloseWindow(UIWindowID.EN_UIWID_MAINSCENE_PANEL, true, true);
        if (SDKController.GetSingleton().bEnableKTPlay == true)
        {
            ShowKTPlayPanelMgr.Instance().ShowKTPlayButton();
        }
    }

    void BookOpenAnimStart()
    {
        goMask.SetActive(true);
        btnStart.gameObject.SetActive(false);
        goBook.gameObject.SetActive(true);
        bookController.BookOpenAnimStart();
        // After a 0.5 s delay the book moves and stretches to fixed targets over 1 s, alongside
        // bookController's own animation.
        goBook.transform.DOLocalMoveX(355f, 1f, false).SetDelay(0.5f);
        goBook.transform.DOLocalMoveY(3095, 1f, false).SetDelay(0.5f);
        goBook.transform.DOScaleX(1.05f, 1).SetDelay(0.5f);
        goBook.transform.DOScaleY(0.75f, 1).SetDelay(0.5f);
        UIPanel mPanel = transform.GetComponent<UIPanel>();
        if (mPanel != null)
        {
            // The same depth of 1 is set again when the book closes and when the fade ends.
            mPanel.depth = 1;
        }
        UIParticleSystemControl uiParticleSysCtr = transform.GetComponent<UIParticleSystemControl>();
        if (uiParticleSysCtr != null)
        {
            //前面已经存在关卡背景或者主界面背景
            uiParticleSysCtr.SetOrder();
        }
    }
    void OnBookCloseAnimComplete()
    {
        // Raised through Messenger when the book-close animation ends; every panel that can be
        // opened from the book is closed before the start button and particles return.
        UIWindowManager.Instance().CloseWindow(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL, true, true);
        UIWindowManager.Instance().CloseWindow(UIWindowID.EN_UIWID_MAINMENU_PANEL, true, true);
        UIWindowManager.Instance().CloseWindow(UIWindowID.EN_UIWID_SELECTHERO_PANEL, true, true);
        UIWindowManager.Instance().CloseWindow(UIWindowID.EN_UIWID_ACHIEVEMENT_PANEL, true, true);
        UIWindowManager.Instance().CloseWindow(UIWindowID.EN_UIWID_SHOP_PANEL, true, true);
        UIWindowManager.Instance().CloseWindow(UIWindowID.EN_UIWID_ALBUM_PANEL, true, true);
        UIWindowManager.Instance().CloseWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL, true, true);
        btnStart.gameObject.SetActive(true);
        UIPanel mPanel = transform.GetComponent<UIPanel>();
        if (mPanel != null)
        {
            mPanel.depth = 1;
        }
        UIParticleSystemControl uiParticleSysCtr = transform.GetComponent<UIParticleSystemControl>();
        if (uiParticleSysCtr != null)
        {
            //前面已经存在关卡背景或者主界面背景
            uiParticleSysCtr.SetOrder();
            uiParticleSysCtr.OpenAllUIParticle();
        }

        if (UserInfoMgr.Instance().CanSignIn())
        {
            UIWindowManager.Instance().AddShowWindow(UIWindowID.EN_UIWID_LOGINREWARD_PANEL);

        }
        if (SDKController.GetSingleton().bEnableKTPlay == true)
        {
            ShowKTPlayPanelMgr.Instance().HideKTPlayButton();
        }
    }

    void OnAplhaAnimComplete()
    {
        
        UIPanel mPanel = transform.GetComponent<UIPanel>();
        if (mPanel != null)
        {
            mPanel.depth = 1;
        }
        UIParticleSystemControl uiParticleSysCtr = transform.GetComponent<UIParticleSystemControl>();
        if (uiParticleSysCtr != null)
        {
            //前面已经存在关卡背景或者主界面背景
            uiParticleSysCtr.SetOrder();
            uiParticleSysCtr.OpenAllUIParticle();
        }
        if (UserInfoMgr.Instance().CanSignIn())
        {
            UIWindowManager.Instance().AddShowWindow(UIWindowID.EN_UIWID_LOGINREWARD_PANEL);

        }
    }

    void OnClickMusic()
    {
        // Inverts the toggle back, so checked turns background music off.
        SoundManager.Instance().SetBackgroundOnOrOff(! togMusic.value);
    }
    void OnClickEffect()
    {
        // Same inversion for sound effects.
        SoundManager.Instance().SetEffieOnOrOff(! togEffect.value);
    }

    void OnClickBtnGoldFinger(GameObject go)
    {
        UIWindowManager.Instance().AddShowWindow(UIWindowID.EN_UIWID_GOLDFINGER_PANEL);
    }

    void OnClickAbout(GameObject go)
    {
        UIWindowManager.Instance().AddShowWindow(UIWindowID.EN_UIWID_ABOUT_PANEL);
    }

    void OnClickMore(GameObject go)
    {
        
    }
}
