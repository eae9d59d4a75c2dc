/*
 * Runs a shop window with three tabs for heroes, props and diamonds. A single EventDelegate shared
 * by the three toggles shows each content object whenever its toggle is on. OnEnable localizes the
 * title and tab labels and subscribes the toggles, their click sound and the back-to-main-scene
 * message; OnDisable removes them. On that message the main panel is shown, and the shop fades its
 * two side widgets out behind a mask. The key and power handlers trade diamonds for items shown
 * through GetPanelMgr.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class ShopPanel:BaseWindow
{
    #region WidgetName
    public GameObject goHero;
    public GameObject goProp;
    public GameObject goDiamond;
    public UIToggle toggleHero;
    public UIToggle toggleProp;
    public UIToggle toggleDiamond;
    public UIWidget  widgetLeft;
    public UIWidget  widgetRight;
    public GameObject goMask;

     /// <summary>
     /// It is created once in Awake and added to all three toggles, so one removal per toggle
     /// undoes it.
     /// </summary>
     private EventDelegate _edToggleChange;
    private bool _bInitListener;
    public UILabel labTitle;
    public UILabel[] labToggle;
    #endregion
    #region 初始化和消亡
    void Awake()
    {
        InitData();
    }
    void OnEnable()
    {
        InitUI();
        AddListener();
    }
    void OnDisable()
    {
        RemoveListener();
    }
    void InitData()
    {
        _edToggleChange = new EventDelegate(OnToggleChange);
    }
    void InitUI()
    {
        labTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("ShopPanel_title");
        // Keys ShopPanel_LeftToggle1 to 3 fill labToggle[0] to [2], so the array needs at least
        // three labels.
        for (int i = 1; i <= 3; i++)
        {
            string strLable = "ShopPanel_LeftToggle"+i;
            labToggle[i - 1].text = ISingleton<LocalizationMgr>.Instance().GetString(strLable);
        }
        // In English the third tab label gets tighter spacing and a 26 point font.
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType()==LanguageType.English)
        {
            labToggle[2].spacingX = -1;
            labToggle[2].fontSize = 26;
        }
    }
    void AddListener()
    {
        if (_bInitListener)
        {
            return;
        }
        _bInitListener = true;
        EventDelegate.Add(toggleHero.onChange, _edToggleChange);
        EventDelegate.Add(toggleProp.onChange, _edToggleChange);
        EventDelegate.Add(toggleDiamond.onChange, _edToggleChange);

        UtilityFunction.AddToggleClickListener(toggleHero, null,"effect_click_btn");
        UtilityFunction.AddToggleClickListener(toggleProp ,  null,"effect_click_btn");
        UtilityFunction.AddToggleClickListener(toggleDiamond ,null,"effect_click_btn");


        Messenger.AddListener(new Callback(OnBackMainScene), UIEventType.EN_UI_BACK_MAINSCENE);
    }
    void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }
        _bInitListener = false;
        EventDelegate.Remove(toggleHero.onChange, _edToggleChange);
        EventDelegate.Remove(toggleProp.onChange, _edToggleChange);
        EventDelegate.Remove(toggleDiamond.onChange, _edToggleChange);
        UtilityFunction.RemoveToggleClickListener(toggleHero);
        UtilityFunction.RemoveToggleClickListener(toggleProp);
        UtilityFunction.RemoveToggleClickListener(toggleDiamond);
        Messenger.RemoveListener(new Callback(OnBackMainScene), UIEventType.EN_UI_BACK_MAINSCENE);
    }
    #endregion
    #region
    void OnClickBtnGetKey(GameObject go)
    {
        UserInfoMgr userInfo = ISingleton<UserInfoMgr>.Instance();
        // The free key can be taken only once; the flag is cleared before the reward panel opens.
        if (userInfo.CanGetFreeKey)
        {
            userInfo.CanGetFreeKey = false;
            GetInfo info = new GetInfo();
            info.nNum = 1;
            info.eType = GetPropType.kKey;
            List<GetInfo> list = new List<GetInfo>();
            list.Add(info);
            ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list, null);
        }
    }
    void OnClickBtnBuyKey(GameObject go)
    {
        UserInfoMgr userInfo = ISingleton<UserInfoMgr>.Instance();
        // A key costs 20 diamonds. With 19 or fewer the diamond shop opens and nothing is taken.
        if (userInfo.Diamond<20)
        {
            ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
        }
        else
        {
            userInfo.Diamond -= 20;
            GetInfo info = new GetInfo();
            info.nNum = 1;
            info.eType = GetPropType.kKey;
            List<GetInfo> list = new List<GetInfo>();
            list.Add(info);
            ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list, null);
        }
    }
    void OnClickBtnBuyPower(GameObject go)
    {
        UserInfoMgr userInfo = ISingleton<UserInfoMgr>.Instance();
        // Ten power costs 60 diamonds, so 75 diamonds leave 15. Both the spend and the power gain
        // are reported to SDKController.
        if (userInfo.Diamond<60)
        {
            ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
        }
        else
        {
            userInfo.Diamond -= 60;
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().LostDiamondDataEye("购买体力", 60, userInfo.Diamond);
            GetInfo info = new GetInfo();
            info.nNum = 10;
            info.eType = GetPropType.kPower;
            List<GetInfo> list = new List<GetInfo>();
            list.Add(info);
            ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list,null);
            GALNELOR.MonoSingleton<SDKController>.GetSingleton().GainPowerDataEye("购买体力", info.nNum, userInfo.Power);
        }
    }
    #endregion
    void OnToggleChange()
    {
        // Each content object follows its own toggle, so the same handler serves whichever toggle
        // fired.
        goHero.SetActive(toggleHero.value);
        goProp.SetActive(toggleProp.value);
        goDiamond.SetActive(toggleDiamond.value);
    }

    #region window操作开始关闭的回调
    void BookCloseAnimStart()
    {
        goMask.SetActive(true);
        UIParticleSystemControl control = transform.GetComponent<UIParticleSystemControl>();
        if (control != null)
        {
            control.CloseAllUIParticle();
        }
        // Both side widgets fade from alpha 1 to 0 over half a second while the mask is active.
        DOTween.To(a => widgetLeft.alpha = a, 1f, 0f, 0.5f);
        DOTween.To(a => widgetRight.alpha = a, 1f, 0f, 0.5f);
    
        UIPanel panel = transform.GetComponent<UIPanel>();
        if (panel != null)
        {
            // The shop's panel drops to depth 1 during the close animation.
            panel.depth = 1;
        }
    }
    #endregion 
    #region
    void OnBackMainScene()
    {
        // The main panel is shown first, and then the shop starts its own closing fade.
        ISingleton<MainScenePanelMgr>.Instance().ShowMainScenePanelWithAlphaAnimWithBook(null);
        BookCloseAnimStart();
    }
    #endregion
}
