/*
 * Shows one selectable hero entry in the hero selection list and reports choices back to the
 * list's panel. SelectHeroItemInfo carries one hero's config values and its ability entries, and
 * SetData copies one into the item's sprites, label and toggle. When the toggle turns on, the item
 * broadcasts EN_SELECT_HERO_TOGGLE_CHANGE with itself, and RefreshButton then picks which of the
 * Use and Demo buttons is visible. The Use button broadcasts EN_UI_SELECTHERO_USE, and the Demo
 * button loads a trial level and closes the menu windows. Listeners are attached on enable and
 * detached on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SelectHeroItemInfo
{
	//Config表里的数据
	public SelectHeroType		eHeroType;		//英雄分类

	public int 					nHeroID;		//英雄ID

	public string 				strHeroName = string.Empty; //英雄名称

	public string 				strHeroIcon = string.Empty;	//英雄头像

	public string 				strHeroNameSprite = string.Empty;

	/// <summary>
	/// SelectHeroPanel.GetData sets this when the config lacks the name sprite or the icon; SetData
	/// then disables the toggle so the entry cannot be chosen.
	/// </summary>
	public bool 				bLock;			//是否显示英雄被锁住的标记

	public int					nPrice;			//英雄购买价格

	//自定义的数据
	public List<SelectHeroAbilityItemInfo> listSelectHeroAbilityItemInfo = new List<SelectHeroAbilityItemInfo>();
}

public class SelectHeroItem : MonoBehaviour 
{
	public UISprite 		sprBg; 			//item的背景

	public UISprite 		sprHeroIcon;	//英雄头像

	public UISprite			sprHeroIconBg;

	public UISprite 		sprUsingFlag;	//被使用的标记，目前不用这个方法选择英雄了，不用Toggle的group了，自己记录英雄被选中没有

	public UIToggle 		toggle;			//每个item有一个toggle，用SelectHeroPanel.EN_SELECT_HERO_TOGGLE_CHANGE 这个消息通知item toggle状态改变了

	public UIButton 		btnUse;			//使用hero

	public UIButton			btnDemo;

	private SelectHeroItemInfo 		_itemInfo;		//这个item携带的info
	/// <summary>
	/// Built once per enable in InitData; RemoveListener needs this same instance for
	/// EventDelegate.Remove to find the delegate that AddListener added.
	/// </summary>
	private EventDelegate	_edToggleChange;
	public UILabel labName;

	public UILabel labUse;

	public UILabel labDemo;

	void OnEnable () 
	{
		// InitData must run before AddListener, because AddListener registers the delegate that
		// InitData creates.
		InitData ();
		initUI();
		AddListener();
	}

	void OnDisable () 
	{
		RemoveListener ();
	}

	void initUI()
	{
		labUse.text = ISingleton<LocalizationMgr>.Instance().GetString ("SelectHeroPanel_labUse");
		labDemo.text = ISingleton<LocalizationMgr>.Instance().GetString ("SelectHeroPanel_ButtonDemo");

		//名称显示
		if( LanguageType.Chinese == ISingleton<LocalizationMgr>.Instance().GetLanguageType() ) {
			labName.gameObject.SetActive(true);
		} else {
			labName.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// 传SelectHeroItemInfo 数据给item
	/// </summary>
	/// <param name="info">Info.</param>
	public void SetData( SelectHeroItemInfo info, bool bUsing )
	{
		if( null == info )
		{
			Logger.e( "SelectHeroItem's setData's info is null" );
			return;
		}

		_itemInfo				= info;

		sprUsingFlag.gameObject.SetActive( !info.bLock );
		toggle.value			= bUsing;
		toggle.enabled			= !info.bLock;

		// Empty config values fall back to a placeholder name and a placeholder icon sprite.
		labName.text 			= string.IsNullOrEmpty( info.strHeroName ) 	? "未知角色" 		: info.strHeroName;
		sprHeroIcon.spriteName 	= string.IsNullOrEmpty( info.strHeroIcon ) 	? "hero_unknow" 	: info.strHeroIcon;

		if( string.IsNullOrEmpty( info.strHeroIcon ) ) {	//黑色的无英雄头像显示灰色的下落框
			sprHeroIconBg.spriteName = "selecthero_head_bg_gray";
		}

		if( string.IsNullOrEmpty( info.strHeroIcon ) ) {
			btnDemo.gameObject.SetActive(false);
		}

		// This sets the final state of the using flag. Hero 1002 before level 1 is passed and hero
		// 1003 before level 2 is passed never show it; any other hero shows it exactly when bUsing
		// is true.
		if (_itemInfo.nHeroID == 1002 && !ISingleton<UserInfoMgr>.Instance ().GetLevelPassed (1) ||
			_itemInfo.nHeroID == 1003 && !ISingleton<UserInfoMgr>.Instance ().GetLevelPassed (2)) {
			sprUsingFlag.gameObject.SetActive (false);
		} else {
			sprUsingFlag.gameObject.SetActive (bUsing);
		}

		gameObject.SetActive( true );
	}

	private void InitData()
	{
		_edToggleChange = new EventDelegate (new EventDelegate.Callback (OnToggleChange));
	}

	private void AddListener()
	{
		EventDelegate.Add (toggle.onChange, _edToggleChange);
		UtilityFunction.AddToggleClickListener (toggle,null,"effect_click_btn");
		UtilityFunction.AddButtonClickListener (btnUse, OnClickBtnUse, "effect_click_btn");
		UtilityFunction.AddButtonClickListener (btnDemo, OnClickDemo, "effect_click_btn");
	}

	private void RemoveListener()
	{
		EventDelegate.Remove (toggle.onChange, _edToggleChange);
		UtilityFunction.RemoveToggleClickListener (toggle);
		UtilityFunction.RemoveButtonClickListener (btnUse);
		UtilityFunction.RemoveButtonClickListener (btnDemo);
	}

	///toggle状态改变
	private void OnToggleChange()
	{
		// Only a switch to on broadcasts. A switch to off just hides the buttons through
		// RefreshButton.
		if( toggle.value )
		{
			Messenger.Broadcast( SelectHeroPanel.EN_SELECT_HERO_TOGGLE_CHANGE , this );
			if (ISingleton<UIWindowManager>.Instance ().IsActiveWindow (UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL)) {
				// The names tested here have the "H_" + hero ID form that
				// SelectHeroPanel.CreateItem gives each item; each one sends its own fixed step
				// value to the newbie guide.
				if (toggle.name == "H_1002") {
					Messenger.Broadcast<int> (UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, 5);
				} else if (toggle.name == "H_1003") {
					Messenger.Broadcast<int> (UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT,11);
				}else if (toggle.name == "H_1007") {
					Messenger.Broadcast<int> (UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT,18);
				}
			}
		}
		RefreshButton( toggle.value );
	}

	public SelectHeroItemInfo GetItemInfo()
	{
		return _itemInfo;
	}

	/// <summary>
	/// 设置item上的使用中标记
	/// </summary>
	public void SetUsingFlag( bool bUsing )
	{
		sprUsingFlag.gameObject.SetActive( bUsing );
	}

	/// <summary>
	/// 刷新使用和试玩按钮
	/// </summary>
	/// <param name="bSelected">If set to <c>true</c> b selected.</param>
	private void RefreshButton( bool bSelected )
	{
		//只有当item被选中的时候，显示使用或者试玩
		if( bSelected)
		{
			// At guide index 18 the method returns early and leaves both buttons as they already
			// are.
			if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL)
				&& ISingleton<NewbieGuideUIPanelMgr>.Instance().Index == 18)
				return;

			int nNeedFragmentNum 	= ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigByHeroID( _itemInfo.nHeroID ).nNeedFragmentNum;
			HeroOwnInfo heroInfo 	= ISingleton<UserInfoMgr>.Instance().GetHeroOwnInfo( _itemInfo.nHeroID );

			// Heroes still locked by level progress get neither button. An owned hero gets only
			// Use, and an unowned one gets only Demo.
			if (_itemInfo.nHeroID == 1002 && !ISingleton<UserInfoMgr>.Instance ().GetLevelPassed (1) ||
				_itemInfo.nHeroID == 1003 && !ISingleton<UserInfoMgr>.Instance ().GetLevelPassed (2))
			{
				btnUse.gameObject.SetActive (false);
				btnDemo.gameObject.SetActive (false);
			}
			else if(heroInfo.bGet	)
			{	
				btnUse.gameObject.SetActive(true);
				btnDemo.gameObject.SetActive (false);
			}
			else
			{
				btnUse.gameObject.SetActive(false);

				//Demo是否显示
				btnDemo.gameObject.SetActive( true );
			}
		}
		else
		{	//不选中的时候，都不显
			btnUse.gameObject.SetActive(false);
			btnDemo.gameObject.SetActive (false);
		}
	}

	private void OnClickBtnUse(GameObject go) 
	{
		SetUsingFlag( true );

		// SelectHeroPanel.OnClickBtnUse handles this message and saves the panel's current hero
		// choices.
		Messenger.Broadcast( UIEventType.EN_UI_SELECTHERO_USE);
		if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL)) {
			Messenger.Broadcast<int> (UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, ISingleton<NewbieGuideUIPanelMgr>.Instance().Index + 1);
		}

		// Reports a custom statistics event that carries the hero's name.
		GALNELOR.MonoSingleton<SDKController>.GetSingleton().CustomEventStatDE( CustomEventStatDEType.ClickUseHero,_itemInfo.strHeroName );
	}

	private void OnClickBtnBuy(GameObject go)
	{
		Messenger.Broadcast( UIEventType.EN_UI_SELECTHERO_BUY);

		//买完应该打开使用
		RefreshButton( true );
	}

	/// <summary>
	/// 对应英雄进入试玩时候的直接邏輯實現
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickDemo(GameObject go)
	{
		//Demo流程，目前应该是写死的，就是包括挑选英雄、开始游戏等一系列的过程
		ISingleton<GameControl>.Instance().LoadTrailLevel (_itemInfo.nHeroID,_itemInfo.eHeroType);//加载试玩关卡
		ISingleton<UIWindowManager>.Instance().CloseWindow (UIWindowID.EN_UIWID_MAINMENU_PANEL, true, true);
		ISingleton<UIWindowManager>.Instance().CloseWindow (UIWindowID.EN_UIWID_SELECTLEVEL_PANEL, true, true);
		ISingleton<UIWindowManager>.Instance().CloseWindow (UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL, true, true);

		if (GALNELOR.MonoSingleton<SDKController>.GetSingleton().bEnableKTPlay)
		{
			ISingleton<ShowKTPlayPanelMgr>.Instance().HideKTPlayButton ();
		}
	}
}
