/*
 * Runs the main menu: top labels for diamonds, power and stars, a back button, buy and gift
 * buttons, and five bottom toggles that open other windows. OnEnable registers button, toggle,
 * Messenger and onChange listeners behind a flag and fills the UI, and OnDisable removes the same
 * set. When MainMenuPanelMgr.bAlpha is set, the panel opens invisible and fades in only after
 * BookController broadcasts EN_UI_BOOK_ANIM_END. The back button reverses this: it fades the panel
 * out, then shows the book, starts its close animation and tweens it into place.
 */
using UnityEngine;
using DG.Tweening;
using System;
using DG.Tweening.Core;

public class MainMenuPanel : BaseWindow
{
    //顶部菜单
    public UILabel labDiamondNum;
    public UILabel labPowerNum;
    public UILabel labStarNum;
    public UIButton btnBack;
    public UIButton btnAddDiamond;
    public UIButton btnAddPower;
    //底部菜单
    public UIToggle togSelectHero;
    public UIToggle togShop;
    public UIToggle togSelectLevel;
    public UIToggle togAchievement;
    public UIToggle togAlbum;
    public UIWidget widget;
    public GameObject goBook;
    public BookController bookController;

    /// <summary>
    /// Set while listeners are registered, so AddListener and RemoveListener each run their body
    /// once per enable cycle.
    /// </summary>
    private bool _bInitListener;
    //本地化
    public UISprite imgSelectHeroNormal;
    public UISprite imgSelectHeroSelect;
    public UISprite imgShopNormal;
    public UISprite imgShopSelect;
    public UISprite imgAchieveNormal;
    public UISprite imgAchieveSelect;
    public UISprite imgAdvantureNormal;
    public UISprite imgAdvantureSelect;
    public UISprite imgAtlasNormal;
    public UISprite imgAtlasSelect;
    //MainMenuPanel功能按钮选中切换
    EventDelegate _edSelectHero;
    EventDelegate _edShop;
    EventDelegate _edSelectLevel;
    EventDelegate _edAchievement;
    EventDelegate _edAtlas;

    //新功能提示小红点
    public GameObject goAchievementRedPoint;
    public GameObject goShopRedPoint;
    public GameObject goAlbumRedPoint;

    public UIButton btnGift;

    void Awake()
    {
        InitData();
    }

    void Start()
    {
        // Both SDK config requests run once per panel instance, in Start, not on every OnEnable.
        SDKController.GetSingleton().DCConfigGetValue();
        SDKController.GetSingleton().DCConfigGetGameMode();
    }

    /// <summary>
    /// AddListener runs before InitUI, so value changes after the labels are filled still reach
    /// them.
    /// </summary>
    void OnEnable()
    {
        AddListener();
        InitUI();
        RefreshNewTips();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    void InitData()
    {
        //监听界面按钮点击
        _edSelectHero = new EventDelegate(onSelectHeroToggleChange);
        _edShop = new EventDelegate(onShopToggleChange);
        _edSelectLevel = new EventDelegate(onSelectLevelToggleChange);
        _edAchievement = new EventDelegate(onAchieveToggleChange);
        _edAtlas = new EventDelegate(onAtlasToggleChange);
    }

    void InitUI()
    {
        //设置本地化图片
        imgSelectHeroNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labSelectHeroNormal");
        imgSelectHeroSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labSelectHeroSelect");

        imgShopNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labShopNormal");
        imgShopSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labShopSelect");

        imgAchieveNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAchieveNormal");
        imgAchieveSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAchieveSelect");

        imgAdvantureNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAdventureNormal");
        imgAdvantureSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAdventureSelect");

        imgAtlasNormal.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAtlasNormal");
        imgAtlasSelect.spriteName = ISingleton<LocalizationMgr>.Instance().GetString("MainMenuPanel_labAtlasSelect");

        // Labels start with NGUI's [b] bold tag; OnDiamondChange, OnPowerChange and OnStarChange
        // rebuild the same strings.
        labDiamondNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Diamond.ToString() + "[-]";
        // Power shows as current over limit, for example 30/50.
        labPowerNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Power + "/" + ISingleton<UserInfoMgr>.Instance().PowerLimit + "[-]";
        labStarNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Star + "[-]";

        // bAlpha starts the panel hidden; OnBookAnimComplete later fades it in and clears the
        // flag, so once cleared, later enables show the panel at once.
        if (ISingleton<MainMenuPanelMgr>.Instance().bAlpha)
        {
            widget.alpha = 0;
            // Particles stay closed until OnBookAnimComplete reopens them after the fade-in.
            this.transform.GetComponent<UIParticleSystemControl>().CloseAllUIParticle();
        }
    }

    private void RefreshNewTips()
    {
        // Called on enable and on EN_UI_REDPOINTS_NEWTIPS; each red dot mirrors one NewTipsMgr
        // flag.
        goAchievementRedPoint.SetActive(ISingleton<NewTipsMgr>.Instance().GetNewTipsState(NewTipsMgr.NewTipsType.newAchievement));
        goShopRedPoint.SetActive(ISingleton<NewTipsMgr>.Instance().GetNewTipsState(NewTipsMgr.NewTipsType.newShopCanBuyHero));
        goAlbumRedPoint.SetActive(ISingleton<NewTipsMgr>.Instance().GetNewTipsState(NewTipsMgr.NewTipsType.newAlbum));
    }

    void AddListener()
    {
        if (_bInitListener) return;
        _bInitListener = true;

        UtilityFunction.AddButtonClickListener(btnBack, OnClickBtnBack, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnAddDiamond, OnClickBtnAddDiamond, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnAddPower, OnClickBtnAddPower, "effect_click_btn");
        // Toggle callbacks receive the new selected state; the onChange delegates below swap the
        // button images.
        UtilityFunction.AddToggleSelectListener(togSelectHero, OnClickBtnSelectHero, "effect_click_btn");
        UtilityFunction.AddToggleSelectListener(togShop, OnClickBtnShop, "effect_click_btn");
        UtilityFunction.AddToggleSelectListener(togSelectLevel, OnClickBtnSelectLevel, "effect_click_btn");
        UtilityFunction.AddToggleSelectListener(togAchievement, OnClickBtnAchievement, "effect_click_btn");
        UtilityFunction.AddToggleSelectListener(togAlbum, OnClickBtnAlbum, "effect_click_btn");
        UtilityFunction.AddButtonClickListener(btnGift, OnClickBtnGift, "effect_click_btn");

        Messenger.AddListener(OnDiamondChange, UserInfoEventType.EN_DIAMOND_CHANGE);
        Messenger.AddListener(OnPowerChange, UserInfoEventType.EN_POWER_CHANGE);
        Messenger.AddListener(OnStarChange, UserInfoEventType.EN_STAR_CHANGE);
        // Fires when BookController's fade-out ends, tying the panel's fade-in to the book
        // animation.
        Messenger.AddListener(OnBookAnimComplete, UIEventType.EN_UI_BOOK_ANIM_END);
        Messenger.AddListener(RefreshNewTips, UIEventType.EN_UI_REDPOINTS_NEWTIPS);

        // onChange delegates run on both select and deselect, so the images stay in step either
        // way.
        EventDelegate.Add(togSelectHero.onChange, _edSelectHero);
        EventDelegate.Add(togShop.onChange, _edShop);
        EventDelegate.Add(togSelectLevel.onChange, _edSelectLevel);
        EventDelegate.Add(togAchievement.onChange, _edAchievement);
        EventDelegate.Add(togAlbum.onChange, _edAtlas);
    }

    void RemoveListener()
    {
        if (!_bInitListener) return;
        _bInitListener = false;

        UtilityFunction.RemoveButtonClickListener(btnBack);
        UtilityFunction.RemoveButtonClickListener(btnAddDiamond);
        UtilityFunction.RemoveButtonClickListener(btnAddPower);
        UtilityFunction.RemoveToggleSelectListener(togSelectHero);
        UtilityFunction.RemoveToggleSelectListener(togShop);
        UtilityFunction.RemoveToggleSelectListener(togSelectLevel);
        UtilityFunction.RemoveToggleSelectListener(togAchievement);
        UtilityFunction.RemoveToggleSelectListener(togAlbum);
        UtilityFunction.RemoveButtonClickListener(btnGift);

        Messenger.RemoveListener(OnDiamondChange, UserInfoEventType.EN_DIAMOND_CHANGE);
        Messenger.RemoveListener(OnPowerChange, UserInfoEventType.EN_POWER_CHANGE);
        Messenger.RemoveListener(OnStarChange, UserInfoEventType.EN_STAR_CHANGE);
        // Each Messenger subscription is removed with the same handler and event it was added
        // with, so a disabled panel gets no label updates.
        Messenger.RemoveListener(OnBookAnimComplete, UIEventType.EN_UI_BOOK_ANIM_END);
        Messenger.RemoveListener(RefreshNewTips, UIEventType.EN_UI_REDPOINTS_NEWTIPS);

        EventDelegate.Remove(togSelectHero.onChange, _edSelectHero);
        EventDelegate.Remove(togShop.onChange, _edShop);
        EventDelegate.Remove(togSelectLevel.onChange, _edSelectLevel);
        EventDelegate.Remove(togAchievement.onChange, _edAchievement);
        EventDelegate.Remove(togAlbum.onChange, _edAtlas);
    }

    /// <summary>
    /// 点击返回
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtnBack(GameObject go)
    {
        // The broadcast goes out before the fade-out starts, so listeners react while the panel is
        // still visible.
        Messenger.Broadcast(UIEventType.EN_UI_BACK_MAINSCENE);
        OnBookCloseStart();
    }

    /// <summary>
    /// 点击钻石增加按钮
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtnAddDiamond(GameObject go)
    {
        // Opens the buy-diamond window; the label here changes only through OnDiamondChange.
        ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
    }

    /// <summary>
    /// 点击体力增加按钮
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtnAddPower(GameObject go)
    {
        ISingleton<BuyPowerPanelMgr>.Instance().ShowBuyPowerPanel();
    }

    void OnClickBtnAddKey(GameObject go)
    {
        ISingleton<BuyKeyPanelMgr>.Instance().ShowBuyKeyPanel();
    }

    void OnClickBtnSelectHero(GameObject go, bool bSelect)
    {
        //切换按键显示
        togSelectHero.value = bSelect;
        // Only a selection opens a window; a deselect just stores the false value.
        if (bSelect == true)
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SELECTHERO_PANEL);
            //刷新UI
            if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL))
            {
                // While the newbie guide window is open, opening this window advances the guide to
                // its current Index plus one.
                Messenger.Broadcast<int>(UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, ISingleton<NewbieGuideUIPanelMgr>.Instance().Index + 1);
            }
        }
    }

    /// <summary>
    /// Reads togSelectHero.value when onChange fires, so the images match the state the toggle ends
    /// in.
    /// </summary>
    void onSelectHeroToggleChange()
    {
        onToggleImageChange(imgSelectHeroNormal.gameObject, imgSelectHeroSelect.gameObject, togSelectHero.value);
    }

    void onShopToggleChange()
    {
        onToggleImageChange(imgShopNormal.gameObject, imgShopSelect.gameObject, togShop.value);
    }

    void onSelectLevelToggleChange()
    {
        onToggleImageChange(imgAdvantureNormal.gameObject, imgAdvantureSelect.gameObject, togSelectLevel.value);
    }

    void onAchieveToggleChange()
    {
        onToggleImageChange(imgAchieveNormal.gameObject, imgAchieveSelect.gameObject, togAchievement.value);
    }

    void onAtlasToggleChange()
    {
        onToggleImageChange(imgAtlasNormal.gameObject, imgAtlasSelect.gameObject, togAlbum.value);
    }


    /// <summary>
    /// Exactly one of the two sprites stays active: goSelect when selected, otherwise goNormal.
    /// </summary>
    void onToggleImageChange(GameObject goNormal, GameObject goSelect, bool bSelect)
    {
        if (bSelect)
        {
            goNormal.SetActive(false);
            goSelect.SetActive(true);
        }
        else
        {
            goNormal.SetActive(true);
            goSelect.SetActive(false);
        }
    }

    void OnClickBtnShop(GameObject go, bool bSelect)
    {
        //切换按键显示
        togShop.value = bSelect;
        // Shop, album and achievement open their windows without touching the newbie guide.
        if (bSelect == true)
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SHOP_PANEL);
        }
    }

    void OnClickBtnSelectLevel(GameObject go, bool bSelect)
    {
        //切换按键显示
        togSelectLevel.value = bSelect;
        if (bSelect == true)
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL);
            // Same guide step as the hero toggle, so either path moves the guide forward by one.
            if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL))
            {
                Messenger.Broadcast<int>(UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, ISingleton<NewbieGuideUIPanelMgr>.Instance().Index + 1);
            }
        }
    }

    void OnClickBtnAchievement(GameObject go, bool bSelect)
    {
        //切换按键显示
        togAchievement.value = bSelect;
        if (bSelect == true)
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_ACHIEVEMENT_PANEL);
        }
    }

    void OnClickBtnAlbum(GameObject go, bool bSelect)
    {
        //切换按键显示
        togAlbum.value = bSelect;
        if (bSelect == true)
        {
            ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_ALBUM_PANEL);
        }
    }

    void OnClickBtnGift(GameObject go)
    {
        ISingleton<GiftPanelMgr>.Instance().ShowGiftPanel();
    }

    void OnDiamondChange()
    {
        labDiamondNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Diamond.ToString() + "[-]";
    }

    void OnPowerChange()
    {
        labPowerNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Power + "/" + ISingleton<UserInfoMgr>.Instance().PowerLimit + "[-]";
    }

    void OnStarChange()
    {
        labStarNum.text = "[b]" + ISingleton<UserInfoMgr>.Instance().Star + "[-]";
    }

    void OnBookAnimComplete()
    {
        // Returns without fading when the panel was opened without bAlpha, since it is already
        // fully visible.
        if(!ISingleton<MainMenuPanelMgr>.Instance().bAlpha)return;
        // Tweens widget alpha from 0 to 1 over 0.5 seconds; bAlpha is cleared and particles reopen
        // only on completion, so effects never show over a half-faded panel.
        DOTween.To(
            (float a) => { widget.alpha = a; },
            0.0f, 1.0f, 0.5f).OnComplete(() =>
            {
                ISingleton<MainMenuPanelMgr>.Instance().bAlpha = false;
                this.transform.GetComponent<UIParticleSystemControl>().OpenAllUIParticle();
            });
    }

    void OnBookCloseStart()
    {
        // Particles switch off at once, before the widget's 0.5 second fade to 0.
        this.transform.GetComponent<UIParticleSystemControl>().CloseAllUIParticle();
        DOTween.To(
                (float a) => { widget.alpha = a; },
                1.0f, 0.0f, 0.5f).OnComplete(
                    () =>
                    {
                        // The book appears only after the panel has fully faded, starting at local
                        // position 375, 3095 with scale 1.1 by 0.75.
                        goBook.SetActive(true);
                        goBook.transform.localPosition = new Vector3(375f, 3095f);
                        goBook.transform.localScale = new Vector3(1.1f, 0.75f, 1f);
                        // The close animation starts here, so its own alpha fade-in runs during
                        // the 0.5 second delay before the move and scale tweens.
                        bookController.BookCloseAnimStart();
                        // After a 0.5 second delay, the book moves to 465, 3125 and scales to 1 on
                        // X and Y over one second, alongside the fade-in that reaches full alpha
                        // after about a second.
                        goBook.transform.DOLocalMoveX(465, 1, false).SetDelay(0.5f);
                        goBook.transform.DOLocalMoveY(3125, 1, false).SetDelay(0.5f);
                        goBook.transform.DOScaleX(1, 1).SetDelay(0.5f);
                        goBook.transform.DOScaleY(1, 1).SetDelay(0.5f);
                    });
    }
}
