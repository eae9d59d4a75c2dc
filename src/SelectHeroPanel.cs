/*
 * Lists heroes by category, previews the selected one and saves the heroes the player chooses to
 * use. On enable GetData rebuilds _dictHero, one list per category, from the hero and ability
 * configs and the user's data. When one of the three category toggles turns on, CreateItem fills
 * the grid with SelectHeroItem prefabs for that category. Each item's toggle message reaches
 * OnSelectHero, which records the choice in _nSelectHeroIDArray, rebuilds the ability list, the
 * price or unlock text, the 3D model and the viewport. The Use message then writes the array back
 * to UserInfoMgr.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectHeroPanel : BaseWindow 
{
	public UIScrollView _HeroscrollView;
	public UIScrollView	_AvilityscrollView;
	public UIToggle 	toggleMelee;		//左侧近战标签毛坯
	public UIToggle 	toggleSpell;		//左侧魔法标签毛坯
	public UIToggle		toggleRemote;		//左侧远程标签毛坯
	public GameObject	goSelectHeroItem;
	public GameObject	goSelectHeroGrid;
	public GameObject	goSelectHeroAbilityGrid;
	public GameObject	goSelectHeroAbilityItem;

	public UIScrollBar	scrollbar;
	public UILabel		labGot;
	public UILabel 		labTips;
	public UILabel		labPrice;
	public UIViewport	viewport;

	public GameObject	goHeroModelRoot;
	public List<GameObject>		HeroModelList;
	public List<ParticleSystem>	HeroPSList;
	public UIWidget				widgetLeft;
	public UIWidget				widgetRight;
	public GameObject			goMask;

	public UILabel		labHeroName; 		//左侧英雄名称
	public UIButton		btnBuy;				//英雄购买按钮
	/// <summary>
	/// Item whose hero is currently saved as in use. OnClickBtnUse compares it with the selected
	/// item to decide whether anything changes.
	/// </summary>
	private SelectHeroItem		_currUsingItem;		//当前正在使用item
	private SelectHeroItem 		_currSelectedItem;	//选中item

	private EventDelegate		_edToggleChange;
	private SelectHeroType		_eHeroType;
	/// <summary>
	/// Guards AddListener and RemoveListener, so that repeated enable or disable calls neither
	/// double-register nor remove listeners that were never added.
	/// </summary>
	private bool 				_bInitListener;

	public const string EN_SELECT_HERO_TOGGLE_CHANGE	= "SelectHeroToggleChange";

	public UILabel labLeftTogMelee;

	public UILabel labLeftTogRemote;

	public UILabel labLeftTogSpell;

	public UILabel labModelFragmentT;

	/// <summary>
	/// Holds one chosen hero ID per category, indexed by (int)SelectHeroType. InitData and every
	/// category switch replace the array with the user's saved one.
	/// </summary>
	private int[]				_nSelectHeroIDArray=new int[]{1001,1002,1003}; //选人界面可以是同一个界面但是，游戏内选人界面就不能同时选人。所以选择长度为3。

	//左侧树形菜单的英雄分类
	private Dictionary<SelectHeroType,List<SelectHeroItemInfo>> _dictHero = new Dictionary<SelectHeroType, List<SelectHeroItemInfo>>();
	/// <summary>
	/// Viewport size and local position for each hero ID. A hero missing from this table keeps
	/// whatever viewport the previous selection set.
	/// </summary>
	private Dictionary<int,SelectHeroModelViewport> _dictSelectHeroModelViewport = new Dictionary<int, SelectHeroModelViewport>();

	/// <summary>
	/// Makes the guide step on the melee tab fire only once for the lifetime of this panel.
	/// </summary>
	private bool bOpenNewbieGuideWidget = false;

	private void Awake()
	{
		InitData ();
	}

	private void OnEnable()
	{
		AddListener ();
		InitUI ();
		// Data is rebuilt on each enable, so lock and ability states reflect the user's current
		// progress.
		GetData ();
	}

	private void Start()
	{	
		UIPanel panel = transform.GetComponent<UIPanel> ();
		if (panel != null) {
			// Puts both scroll views one depth above the window's own panel, so they draw on top
			// of it.
			_HeroscrollView.panel.depth = panel.depth + 1;
			_AvilityscrollView.panel.depth = panel.depth + 1;
		}
		// The model viewport renders through the UI_Camera found as a child of this window's
		// parent.
		viewport.sourceCamera = transform.parent.FindChild ("UI_Camera").GetComponent<Camera>();
	}

	private void OnDisable()
	{
		RemoveListener ();
	}

	private void InitData()
	{
		_edToggleChange = new EventDelegate (OnToggleChange);

		_nSelectHeroIDArray = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();

		// Dictionary.Add throws on a duplicate key, so this table must be filled once only, which
		// running InitData from Awake ensures.
		_dictSelectHeroModelViewport.Add (1001, new SelectHeroModelViewport (220.0f, new Vector3 (199.0f, -800.0f, -1000.0f)));
		_dictSelectHeroModelViewport.Add (1002, new SelectHeroModelViewport (220.0f, new Vector3 (199.0f, -810.0f, -1000.0f)));
		_dictSelectHeroModelViewport.Add (1003, new SelectHeroModelViewport (200.0f, new Vector3 (199.0f, -815.0f, -1000.0f)));
		_dictSelectHeroModelViewport.Add (1004, new SelectHeroModelViewport (260.0f, new Vector3 (199.0f, -800.0f, -1000.0f)));
		_dictSelectHeroModelViewport.Add (1005, new SelectHeroModelViewport (200.0f, new Vector3 (199.0f, -825.0f, -1000.0f)));
		_dictSelectHeroModelViewport.Add (1006, new SelectHeroModelViewport (240.0f, new Vector3 (199.0f, -800.0f, -1000.0f)));
	}

	private void AddListener()
	{
		if( _bInitListener ) 
			return;
		
		_bInitListener = true;

		Messenger.AddListener<SelectHeroItem>( OnSelectHero, EN_SELECT_HERO_TOGGLE_CHANGE );//鉴定点击

		//同时会有按钮的点击操作
		Messenger.AddListener(OnClickBtnUse, UIEventType.EN_UI_SELECTHERO_USE );//英雄使用
		Messenger.AddListener (OnBackMainScene, UIEventType.EN_UI_BACK_MAINSCENE);
		Messenger.AddListener (OnShowAnimEnd, GALNELOR.AnimatorEventModule.OnShowAnimEnd);

		UtilityFunction.AddButtonClickListener (btnBuy, OnClickBtnBuy,"effect_click_btn");
		EventDelegate.Add (toggleMelee.onChange, _edToggleChange);
		EventDelegate.Add (toggleSpell.onChange, _edToggleChange);
		EventDelegate.Add (toggleRemote.onChange, _edToggleChange);
		UtilityFunction.AddToggleClickListener (toggleMelee,null,"effect_click_btn");
		UtilityFunction.AddToggleClickListener (toggleSpell,null,"effect_click_btn");
		UtilityFunction.AddToggleClickListener (toggleRemote,null,"effect_click_btn");
	}

	private void RemoveListener()
	{
		if (!_bInitListener)
			return;
		
		_bInitListener = false;

		Messenger.RemoveListener<SelectHeroItem>( OnSelectHero, EN_SELECT_HERO_TOGGLE_CHANGE );
		Messenger.RemoveListener(OnClickBtnUse, UIEventType.EN_UI_SELECTHERO_USE );
		Messenger.RemoveListener (OnBackMainScene, UIEventType.EN_UI_BACK_MAINSCENE);
		Messenger.RemoveListener (OnShowAnimEnd, GALNELOR.AnimatorEventModule.OnShowAnimEnd);

		UtilityFunction.RemoveButtonClickListener (btnBuy);
		EventDelegate.Remove (toggleMelee.onChange, _edToggleChange);
		EventDelegate.Remove (toggleSpell.onChange, _edToggleChange);
		EventDelegate.Remove (toggleRemote.onChange, _edToggleChange);
		UtilityFunction.RemoveToggleClickListener (toggleMelee);
		UtilityFunction.RemoveToggleClickListener (toggleSpell);
		UtilityFunction.RemoveToggleClickListener (toggleRemote);
	}

	private void InitUI()
	{
		labLeftTogMelee.text = ISingleton<LocalizationMgr>.Instance().GetString ("SelectHeroPanel_LeftTog1");
		labLeftTogRemote.text = ISingleton<LocalizationMgr>.Instance().GetString ("SelectHeroPanel_LeftTog2");
		labLeftTogSpell.text = ISingleton<LocalizationMgr>.Instance().GetString ("SelectHeroPanel_LeftTog3");
		if (ISingleton<LocalizationMgr>.Instance ().GetLanguageType () == LanguageType.English) {
			labLeftTogMelee.fontSize = 30;
			labLeftTogRemote.fontSize = 30;
			labLeftTogSpell.fontSize = 30;
			labTips.fontSize = 25;
		}

		labModelFragmentT.text = ISingleton<LocalizationMgr>.Instance().GetString ("SelectHeroPanel_ModelFragment");

		labGot.text = ISingleton<LocalizationMgr>.Instance().GetString ("ShopPanel_HeroPanel_text1");
	}

	/// <summary>
	/// 获取数据、创建对应的Item和ItemInfo
	/// </summary>
	private void GetData()
	{
		_dictHero.Clear ();

		// The loop uses 0, 1 and 2 cast to SelectHeroType as the three category keys. The same
		// casts index _nSelectHeroIDArray elsewhere.
		for (int i = 0; i < 3; i++ )
		{
			_dictHero.Add ((SelectHeroType)i, new List<SelectHeroItemInfo> ());
			List<SelectHeroItemInfo> listHero = _dictHero [(SelectHeroType)i];

			//通过管理器得到config中对应类型的英雄表信息
			List<SelectHeroConfig> listConfig = ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigByType((SelectHeroType)i);
			for( int j = 0; j < listConfig.Count; j ++)
			{
				SelectHeroItemInfo itemInfo=new SelectHeroItemInfo();
				SelectHeroConfig heroConfigInfo=listConfig[j];

				//赋值
				itemInfo.strHeroName		=	heroConfigInfo.strHeroName;
				itemInfo.strHeroIcon		=	heroConfigInfo.strHeroIcon;
				itemInfo.nHeroID			=	heroConfigInfo.nHeroID;
				itemInfo.eHeroType			=	heroConfigInfo.eHeroType;
				itemInfo.nPrice				=	heroConfigInfo.nPrice;
				itemInfo.strHeroNameSprite	=   heroConfigInfo.strHeroNameSprite;


				//strHeroNameSprite
				itemInfo.bLock				= 	string.IsNullOrEmpty( heroConfigInfo.strHeroNameSprite ) ||
												string.IsNullOrEmpty( heroConfigInfo.strHeroIcon ) ;

			
				//能力列表的初始化
				itemInfo.listSelectHeroAbilityItemInfo = new List<SelectHeroAbilityItemInfo>();

				//根据英雄获得英雄的能力
		 		List<HeroAbilityConfig>	listAbilityConfig = ISingleton<HeroAbilityConfigMgr>.Instance().GetHeroAbilityConfigByHeroID(itemInfo.nHeroID);

		 		//遍历英雄能力列表
	 			for (int  k =0;k < listAbilityConfig.Count; k++)
	 			{
	 				HeroAbilityConfig	configInfo=listAbilityConfig[k];
	 				SelectHeroAbilityItemInfo	tempInfo=new SelectHeroAbilityItemInfo();

				
					tempInfo.nAbilityID			=	configInfo.nID;//能力ID


					// An ability that does not need buying is always usable. One that does is
					// usable only when UserInfoMgr reports it upgraded.
					if( configInfo.bNeedBuy )
					{

						tempInfo.bCan			=	ISingleton<UserInfoMgr>.Instance().GetUpgradeAbility(configInfo.nID);
					}
					else
					{//默认为真
						tempInfo.bCan			=	true;
					}
					tempInfo.strDetail			=	configInfo.strAbilityDetail;//能力描述
	 				itemInfo.listSelectHeroAbilityItemInfo.Add(tempInfo);
		 		}
				//要的Info信息补全。
				listHero.Add( itemInfo );
			}
		}
	}

	/// <summary>
	/// heroType改变。重新创建Item。原则是尽量复用
	/// </summary>
	private void CreateItem()
	{
		// The grid is rebuilt from scratch on every category switch, and every old item object is
		// destroyed.
		NGUITools.DestroyChildren( goSelectHeroGrid.transform );//所有子节点销毁

		List<SelectHeroItemInfo> listInfo = _dictHero[ _eHeroType ];//按照Type归类来的。
		for( int i = 0; i < listInfo.Count; i++ )
		{
			GameObject selectHeroItemGO = NGUITools.AddChild( goSelectHeroGrid, goSelectHeroItem );
			// SelectHeroItem.OnToggleChange compares toggle names of this form, such as "H_1002",
			// to advance the newbie guide.
			selectHeroItemGO.name = "H_" + listInfo[ i ].nHeroID;
			SelectHeroItem selectHeroItem = selectHeroItemGO.GetComponent< SelectHeroItem >();
			// An item starts marked as in use when its ID equals the ID stored for its own
			// category.
			selectHeroItem.SetData( listInfo[ i ], listInfo[ i ].nHeroID == _nSelectHeroIDArray[(int)listInfo[ i ].eHeroType] );
			
			//仅限上
			if( listInfo[ i ].nHeroID == _nSelectHeroIDArray[(int)listInfo[ i ].eHeroType] )
			{
				_currUsingItem = selectHeroItem;
			}
		}
		UITable grid = goSelectHeroGrid.GetComponent<UITable>();
		// Scrolls back to the start, and repositionNow makes the UITable lay out the new children
		// on its next update.
		scrollbar.value = 0.0f;
		grid.repositionNow = true;
	}

	/// <summary>
	/// 创建英雄的能力列表
	/// </summary>
	/// <param name="selectHeroItemInfo">Select hero item info.</param>
	private void CreateHeroAbilityItem( SelectHeroItemInfo selectHeroItemInfo )
	{
		List<SelectHeroAbilityItemInfo>	listAbility=selectHeroItemInfo.listSelectHeroAbilityItemInfo;
		NGUITools.DestroyChildren( goSelectHeroAbilityGrid.transform );
		for( int i = 0; i < listAbility.Count; i++ )
		{
			SelectHeroAbilityItemInfo info=listAbility[i];
			GameObject selectHeroItemGO = NGUITools.AddChild( goSelectHeroAbilityGrid, goSelectHeroAbilityItem );
			SelectHeroAbilityItem selectHeroAbilityItem = selectHeroItemGO.GetComponent< SelectHeroAbilityItem >();
			selectHeroAbilityItem.SetData( info );
		}
		UITable grid = goSelectHeroAbilityGrid.GetComponent<UITable>();
		grid.repositionNow = true;
	}

	//item对应的选择英雄按钮点击选择事件
	private void OnSelectHero( SelectHeroItem selectHeroItem )  //可能info是在Item change后解锁。重新获得解锁结果。
	{
		if( null == selectHeroItem )
		{
			Logger.e( "SelectHeroPanel's onSelectHero's selectHeroItem is null" );
			return;
		}
		_currSelectedItem = selectHeroItem;

		SelectHeroItemInfo info = selectHeroItem.GetItemInfo();

		// This records the selection only in memory; nothing is saved until the Use message
		// reaches OnClickBtnUse.
		_nSelectHeroIDArray[(int)info.eHeroType]=info.nHeroID;

		//获得是当前的。
		if( _eHeroType == info.eHeroType && _nSelectHeroIDArray[(int)_eHeroType] == info.nHeroID )
		{
		}
		CreateHeroAbilityItem(info);

		labHeroName.text = selectHeroItem.GetItemInfo().strHeroName; //第一个点击英雄名称

		ShowFragmentNum();

		ShowHeroModel (_currSelectedItem.GetItemInfo().nHeroID);

		// The viewport is only moved for hero IDs listed in the table filled in InitData.
		if (_dictSelectHeroModelViewport.ContainsKey (selectHeroItem.GetItemInfo ().nHeroID)) {
			SelectHeroModelViewport	SHMViewport = _dictSelectHeroModelViewport[selectHeroItem.GetItemInfo ().nHeroID];
			viewport.fullSize = SHMViewport.fSize;
			viewport.transform.localPosition = SHMViewport.v3Postion;
		}
	}

	/// <summary>
	/// All three category toggles share this handler. Whichever toggle is on at the time decides
	/// the category.
	/// </summary>
	private void OnToggleChange()
	{
		if( toggleMelee.value )
		{
			// Reloading the saved array discards any choice made in another category that was
			// never confirmed with Use.
			_nSelectHeroIDArray = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();
			_eHeroType = SelectHeroType.kMelee;
			CreateItem();

			if (ISingleton<UIWindowManager>.Instance ().IsActiveWindow (UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL)
				&& false == bOpenNewbieGuideWidget) {

				// On the melee tab the guide receives its current index; the other tabs send the
				// index plus one.
				Messenger.Broadcast<int> (UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, ISingleton<NewbieGuideUIPanelMgr>.Instance().Index);
				bOpenNewbieGuideWidget = true;
			}
		}
		else if( toggleSpell.value )
		{
			_nSelectHeroIDArray = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();
			_eHeroType = SelectHeroType.kSpell;
			CreateItem();
			if (ISingleton<UIWindowManager>.Instance ().IsActiveWindow (UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL)) {
				Messenger.Broadcast<int> (UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, ISingleton<NewbieGuideUIPanelMgr>.Instance().Index + 1);
			}
		}
		else if( toggleRemote.value)
		{
			_nSelectHeroIDArray = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();
			_eHeroType = SelectHeroType.kRemote;
			CreateItem();
			if (ISingleton<UIWindowManager>.Instance ().IsActiveWindow (UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL)) {
				Messenger.Broadcast<int> (UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT, ISingleton<NewbieGuideUIPanelMgr>.Instance().Index + 1);
			}
		}
	}

	/// <summary>
	/// 点击使用按钮，与另外一个_currSelectedItem记录使用项的item相比较。
	/// 1）如果不为空，并且两个不同，那么要使用对应的新的英雄。
	/// 2）如果一样，则使用最开始加载的存档里头目前使用的英雄
	/// </summary>
	private void OnClickBtnUse()
	{
		// A save happens only when no hero was marked as used, or when the selected hero differs
		// from the used one. Selecting the hero already in use changes nothing.
		if( null != _currSelectedItem )
		{
			if( null == _currUsingItem )
			{
				_currSelectedItem.SetUsingFlag( true );				//Item上被标记上使用的标记
				
				_currUsingItem = _currSelectedItem;
			
				ISingleton<UserInfoMgr>.Instance().SetUsingHeroArray(_nSelectHeroIDArray);
			}
			else if( _currUsingItem.GetItemInfo().nHeroID != _currSelectedItem.GetItemInfo().nHeroID )
			{
				_currUsingItem.SetUsingFlag( false );
				_currSelectedItem.SetUsingFlag( true );
				_currUsingItem = _currSelectedItem;
				ISingleton<UserInfoMgr>.Instance().SetUsingHeroArray(_nSelectHeroIDArray);
			}
		}
	}

	/// <summary>
	/// 点击了购买按钮那么跳转到商店界面
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickBtnBuy( GameObject go  )
	{		
		// Opens the shop window instead of buying here.
		ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_SHOP_PANEL, true, false, true, true);
	}

	/// <summary>
	/// 刷新SelectHeroItem，并刷新Item信息，一般在切换英雄分类后调用。
	/// </summary>
	private void Refresh()
	{
		GetData();
		CreateItem();
	}

	/// <summary>
	/// 显示英雄的解锁、获得和价格信息
	/// </summary>
	private void ShowFragmentNum()
	{
		UserInfoMgr			userInfoMgr	  = ISingleton<UserInfoMgr>.Instance ();
		int 				nHeroID  	  = _currSelectedItem.GetItemInfo ().nHeroID;
		int 				nPrice		  = _currSelectedItem.GetItemInfo ().nPrice;
		bool				buy 		  = userInfoMgr.GetHeroOwnInfo(nHeroID).bGet;

		// The checks run in order, and the first match decides the labels. Heroes 1002 and 1003
		// wait on levels 1 and 2. Hero 1010, if unowned, waits until the user owns 7 heroes. Hero
		// 1005, if unowned, shows a fixed tip. Any owned hero shows the "got" label, and any other
		// hero shows its price with the buy button enabled.
		if (nHeroID == 1002 && !ISingleton<UserInfoMgr>.Instance().GetLevelPassed(1)) {
			
			labTips.gameObject.SetActive (true);
			labGot.gameObject.SetActive (false);

			btnBuy.isEnabled = false;
			labPrice.gameObject.SetActive (false);
			labTips.text = ISingleton<LocalizationMgr>.Instance().GetString ("SelectHeroPanel_Unlock_1");
		} else if (nHeroID == 1003 && !ISingleton<UserInfoMgr>.Instance().GetLevelPassed(2)) {
			
			labTips.gameObject.SetActive (true);
			labGot.gameObject.SetActive (false);

			btnBuy.isEnabled = false;
			labPrice.gameObject.SetActive (false);
			labTips.text = ISingleton<LocalizationMgr>.Instance().GetString ("SelectHeroPanel_Unlock_2");
		}
		else if (nHeroID == 1010 && !buy 
	       	&& userInfoMgr.getHeroOwnCount () < 7) 
		{
			labTips.gameObject.SetActive (true);
			labGot.gameObject.SetActive (false);
			
			btnBuy.isEnabled = false;
			labPrice.gameObject.SetActive (false);
			labTips.text = "收集7个英雄可解锁";
		}
		else if (nHeroID == 1005 && !buy) 
		{
			labTips.gameObject.SetActive (true);
			labGot.gameObject.SetActive (false);
			
			btnBuy.isEnabled = false;
			labPrice.gameObject.SetActive (false);
			labTips.text = "次日登录领取";
		}
		else if (buy)
		{
			labTips.gameObject.SetActive (false);
			labGot.gameObject.SetActive (true);

			btnBuy.isEnabled = false;
			labPrice.gameObject.SetActive (false);
		}
		else 
		{
			labTips.gameObject.SetActive (false);
			labGot.gameObject.SetActive (false);

			btnBuy.isEnabled = true;
			labPrice.gameObject.SetActive (true);
			// The [b] and [-] tags are NGUI markup, so a price of 300 shows as bold 300 beside the
			// diamond icon.
			labPrice.text = "[b]"+nPrice+"[-]";
			labPrice.transform.FindChild ("sprDiamond").gameObject.SetActive (true);
			labPrice.transform.localPosition = new Vector3(6.0f,0.0f,0.0f);
			// These four heroes show the price with a fixed text suffix instead of the diamond
			// icon, and the label is shifted right to x = 25.
			if (nHeroID == 1007 || nHeroID == 1008 || 
				nHeroID == 1009 || nHeroID == 1012) 
			{
				labPrice.text = "[b]"+nPrice+"元[-]";
				labPrice.transform.FindChild ("sprDiamond").gameObject.SetActive (false);
				labPrice.transform.localPosition = new Vector3(25,0,0);
			}
		}

	}
		
	private void ShowHeroModel(int nHeroID)
	{
		// Models are indexed by hero ID minus 1001, so hero 1003 uses HeroModelList[2]. Every
		// model is hidden first, and an index out of range leaves all of them hidden.
		int	nIndex = nHeroID - 1001;
		for (int i = 0; i < HeroModelList.Count; i++) 
		{
			if (HeroModelList [i] != null) 
			{
				HeroModelList [i].gameObject.SetActive (false);
			}
		}
		if (nIndex < 0 || nIndex >= HeroModelList.Count) 
		{
			return;
		}
		HeroModelList [nIndex].SetActive (true);

	}

	private void BookCloseAnimStart()
	{
		// Shows the mask, stops the UI particles and fades both side widgets from alpha 1 to 0
		// over 0.5 seconds with DOTween. It then hides the model and drops the panel depth to 1.
		goMask.SetActive (true);
		UIParticleSystemControl cParticleSystemControl = transform.GetComponent<UIParticleSystemControl> ();
		if (cParticleSystemControl != null) {
			cParticleSystemControl.CloseAllUIParticle ();
		}

		DG.Tweening.DOTween.To (delegate(float a) {
			widgetLeft.alpha = a;		
		}, 1.0f, 0.0f, 0.5f);

		DG.Tweening.DOTween.To (delegate(float a) {
			widgetRight.alpha = a;		
		}, 1.0f, 0.0f, 0.5f);
		goHeroModelRoot.SetActive (false);
		UIPanel panel = transform.GetComponent<UIPanel> ();
		if (panel != null) {
			panel.depth = 1;
		}
	}

	private void OnBackMainScene()
	{
		// Starts the main scene's return animation first, then this panel's own closing animation.
		ISingleton<MainScenePanelMgr>.Instance ().ShowMainScenePanelWithAlphaAnimWithBook (null);
		BookCloseAnimStart ();
	}

	private void OnShowAnimEnd()
	{
		// Plays the particle effect for the selected hero, using the same ID minus 1001 index as
		// ShowHeroModel.
		int nIndex = _currSelectedItem.GetItemInfo ().nHeroID - 1001;
		if (HeroPSList [nIndex] != null) {
			HeroPSList [nIndex].Play ();
		}
	}
}

/// <summary>
/// Size and local position to apply to the model viewport for one hero. The default is a size of
/// 320 at the origin.
/// </summary>
public class SelectHeroModelViewport
{
	public float 	fSize = 320.0f;
	public Vector3 	v3Postion = Vector3.zero;

	public SelectHeroModelViewport()
	{
		fSize 			= 320.0f;
		v3Postion 		= Vector3.zero;
	}

	public SelectHeroModelViewport(float fSize, Vector3 v3Postion)
	{
		this.fSize 			= fSize;
		this.v3Postion 		= v3Postion;
	}
}
