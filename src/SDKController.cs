/*
 * Connects the game to several Android store and analytics SDKs through one Unity singleton. It
 * covers purchases, exit dialogs, level and currency statistics, the KTPlay community, and
 * play-time and spending limits for minors. Each store's pay method maps the game's item ID to
 * that store's ID, moves the caller's callback to the end of a per-store static list, and calls
 * into the native plugin or the current Android activity. The matching public result method pops
 * the newest callback and runs it only when the result is "0". The minor-protection path keeps
 * "userAge", "loginTime" and "remnantHealthyGameTime" in PlayerPrefs and starts a TimesMgr
 * countdown that shows a rest tip when it finishes.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using LitJson;
using System;
using System.Collections.Generic;

public class SDKController : GALNELOR.MonoSingleton<SDKController> {
	
	/// <summary>
	/// Daily play allowance for minors, in milliseconds (5,400,000 ms is 90 minutes). It is used as
	/// the full countdown on a first login, on a new day, or when no usable exit time exists.
	/// </summary>
	private const long HealthyGameTime = 5400000;
	/// <summary>
	/// Only OnAvailabilityChangedKT sets this; OnShowKTPlay does nothing while it is false.
	/// </summary>
	private bool bCanUsedKTPlay = false;

	/// <summary>
	/// When true, Start activates goKTPlay and registers the KTPlay delegates, so goKTPlay must be
	/// assigned in that case. When false, GetKTSuppoutLoginState reports true without asking
	/// KTPlay.
	/// </summary>
	public bool bEnableKTPlay = false;
	public bool bEnableKYPlayStatusReceiver = false;
	public bool bEnableYiJieSDK = true;
	public bool bEnableDataEyeSDK = true;
	public bool bEnableLenovoSDK = true;
	public bool bEnableMiGuSDK = true;
	public bool bEnableHuaWeiSDK = true;
	/// <summary>
	/// Gates the SDK pay, exit and record calls; OnSDKExitWithUI still queries hasExitWindow when
	/// this is false.
	/// </summary>
	public bool bEnableSDK = true;
	/// <summary>
	/// Becomes true only when DCConfigUpdateSuccess sees a game mode value of 2.
	/// </summary>
	public bool bGameGiftMode = false;
	public bool bEnableLog = true;
	public GameObject goKTPlay = null;
	/// <summary>
	/// Every CheckUserPay call overwrites this with the refusal text, which OnSDKPay then shows
	/// when the payment is refused.
	/// </summary>
	public string tips = string.Empty;
	/// <summary>
	/// Position passed to every tip panel shown from this class.
	/// </summary>
	public Vector2 pos = new Vector2(0.5f, 0.5f);

	/// <summary>
	/// Play-time bookkeeping in milliseconds for checkGameTime. lastLoginTime comes from
	/// PlayerPrefs, exitTime from UserInfoMgr, and healthyTime is the countdown length AddCountdown
	/// schedules.
	/// </summary>
	private long exitTime;
	private long currentTime;
	private long lastLoginTime;
	private long healthyTime;
	private long remnantHealthyGameTime;

	/// <summary>
	/// Projected total recharge computed by CheckUserPay. It is written to UserInfoMgr only on a
	/// successful SDK payment, so it must not be recomputed between OnSDKPay and onSDKPayResult.
	/// </summary>
	private int reChargeNum;
	/// <summary>
	/// Last answer from the activity's hasExitWindow, refreshed on each OnSDKExitWithUI call.
	/// </summary>
	private bool hasExitWindow = false;

	#region 易接

	/// <summary>
	/// Native plugin entry points; each one takes the raw pointer of the current Android activity
	/// as its first argument.
	/// </summary>
	[DllImport("sfunityoffline")]
	private static extern void onInit(IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void onInit_listener(IntPtr context, string gameObject, string listener);
	
	[DllImport("sfunityoffline")]
	private static extern void onExit(IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void onExitWithUI(IntPtr context, string gameObject, string runtimeScriptMethod);
	
	[DllImport("sfunityoffline")]
	private static extern void pay(IntPtr context, string id, string gameObject, string runtimeScriptMethod);
	
	[DllImport("sfunityoffline")]
	private static extern int isPaid(IntPtr context, string id);
	
	[DllImport("sfunityoffline")]
	private static extern void viewMoreGames(IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern int isMusicEnabled(IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void onPause(IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void onResume(IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void setPaid(IntPtr context, string id);
	
	[DllImport("sfunityoffline")]
	private static extern void extend(IntPtr context, string data, string gameObject, string listener);
	
	[DllImport("sfunityoffline")]
	private static extern void onDestroy(IntPtr context);
	#endregion

	/// <summary>
	/// Pending purchase callbacks, one list per store. A pay call moves its callback to the end of
	/// the list, and a success result runs and removes the last entry. With several purchases
	/// pending, the most recent callback runs first, and failed or cancelled results leave their
	/// callback in the list.
	/// </summary>
	static List<GALNELOR.Action> _listYiJiePayDelegate = new List<GALNELOR.Action>();
	static List<GALNELOR.Action> _listLenovoPayDelegate = new List<GALNELOR.Action>();
	static List<GALNELOR.Action> _listMiGuPayDelegate = new List<GALNELOR.Action>();
	static List<GALNELOR.Action> _listHuaWeiPayDelegate = new List<GALNELOR.Action>();
	static List<GALNELOR.Action> _listSDKPayDelegate = new List<GALNELOR.Action>();

	void OnEnable(){
		// Applies the log switch in OnEnable so that FYDebug output is already set before Start
		// and every later call.
		FYDebug.Enable = bEnableLog;
	}

	void Start(){
		if(bEnableYiJieSDK){
			// Fetches UnityPlayer.currentActivity, the pattern repeated throughout this class. The
			// using blocks dispose the Java references once onInit has been given the raw activity
			// pointer.
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				Debug.Log ("************************** unityPlayer =" + unityPlayer);
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					Debug.Log ("************************** curActivity =" + curActivity);
					onInit(curActivity.GetRawObject ());
				}
			}
		}

		if(bEnableDataEyeSDK) {
			FYDebug.Log("Enable LEESDK and DESDK");
			// Initialises DataEye with a channel ID, registers DCConfigUpdateSuccess on the object
			// named AllScene for online parameter updates, and then requests an update.
			DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID","AppStore");
			//设置在线参数更新回调
			DCConfigParams.setUpdateCallBack("AllScene","DCConfigUpdateSuccess");
			DCConfigParams.update();
		} else if(bEnableDataEyeSDK) {
			FYDebug.Log("Only Enable DESDK");
			DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID","TestChannel");
			DCAccount.login("TestUID");
			
			DCConfigParams.setUpdateCallBack("AllScene","DCConfigUpdateSuccess");
			DCConfigParams.update();	
		}

		if(bEnableKTPlay){
			// goKTPlay is activated before initKTPlay registers the delegates.
			goKTPlay.SetActive(true);
			initKTPlay();
		}
	}

	public void OnGameQuit()
	{
		// The exit panel is added only if it is not already active, so repeated back presses do
		// not stack copies of it.
		if (!ISingleton<UIWindowManager>.Instance().IsActiveWindow(UIWindowID.EN_UIWID_EXIT_PANEL))
		{
			ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_EXIT_PANEL, 1000, true, true);
		}
	}

	#region 数据眼

	//关卡开始
	public void LevelBeginDataEye(){
		// The level key joins the chapter ID and level ID with an underscore, so chapter 3, level
		// 12 gives "3_12". Begin, complete and fail all build the same key, which lets DataEye
		// pair them.
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCLevels.begin(ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID + "_" + ISingleton<UserInfoMgr>.Instance().CurrLevelID);
		FYDebug.Log("关卡开始" + ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID + "_" + ISingleton<UserInfoMgr>.Instance().CurrLevelID);
	}
	//关卡通关
	public void LevelCompleteDataEye(){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCLevels.complete(ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID + "_" + ISingleton<UserInfoMgr>.Instance().CurrLevelID);
		FYDebug.Log("关卡通关" + ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID + "_" + ISingleton<UserInfoMgr>.Instance().CurrLevelID);
	}
	//关卡失败
	public void LevelFailDataEye(string strReason){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCLevels.fail(ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID + "_" + ISingleton<UserInfoMgr>.Instance().CurrLevelID, strReason);
		FYDebug.Log("关卡失败" + ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID + "_" + ISingleton<UserInfoMgr>.Instance().CurrLevelID);
	}

	//设置钻石数
	public void SetDiamondNumDataEye(){
		if(!bEnableDataEyeSDK) {
			return;
		}
		// Reports the absolute balance under a type label. The gain and lost methods below report
		// a reason, the label, the change and the remaining balance.
		DCCoin.setCoinNum(ISingleton<UserInfoMgr>.Instance().Diamond, "钻石");
		FYDebug.Log("设置钻石：" + ISingleton<UserInfoMgr>.Instance().Diamond + "钻石");
	}

	//获得钻石
	public void GainDiamondDataEye(string strReason, int nGainNum, int LeftNum){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCCoin.gain(strReason, "钻石", nGainNum, LeftNum);
		FYDebug.Log("获得钻石：" + strReason + "钻石" + nGainNum + LeftNum);
	}
	
	//消耗钻石
	public void LostDiamondDataEye(string strReason, int nLostNum, int LeftNum){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCCoin.lost(strReason, "钻石", nLostNum, LeftNum);
		FYDebug.Log("消耗钻石：" + strReason + "钻石" + nLostNum + LeftNum);
	}

	//设置体力数
	public void SetPowerNumDataEye(){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCCoin.setCoinNum(ISingleton<UserInfoMgr>.Instance().Power, "体力");
		FYDebug.Log("设置体力数：" + ISingleton<UserInfoMgr>.Instance().Power + "体力");
	}

	//获得体力
	public void GainPowerDataEye(string strReason, int nGainNum, int LeftNum){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCCoin.gain(strReason, "体力", nGainNum, LeftNum);
		FYDebug.Log("获得体力：" + strReason + "体力" + nGainNum + LeftNum);
	}
	
	//消耗体力
	public void LostPowerDataEye(string strReason, int nLostNum, int LeftNum){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCCoin.lost(strReason, "体力", nLostNum, LeftNum);
		FYDebug.Log("消耗体力：" + strReason + "体力" + nLostNum + LeftNum);
	}

	//设置星星数
	public void SetStarNumDataEye(){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCCoin.setCoinNum(ISingleton<UserInfoMgr>.Instance().Star, "星星");
		FYDebug.Log("设置星星数：" + ISingleton<UserInfoMgr>.Instance().Star + "星星");
	}
	
	//获得星星
	public void GainStarDataEye(string strReason, int nGainNum, int LeftNum){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCCoin.gain(strReason, "星星", nGainNum, LeftNum);
		FYDebug.Log("获得星星：" + strReason + "星星" + nGainNum + LeftNum);
	}
	
	//消耗星星
	public void LostStarDataEye(string strReason, int nLostNum, int LeftNum){
		if(!bEnableDataEyeSDK) {
			return;
		}
		DCCoin.lost(strReason, "星星", nLostNum, LeftNum);
		FYDebug.Log("消耗星星：" + strReason + "星星" + nLostNum + LeftNum);
	}

	//支付
	public void PaySuccessDataEye(string strOrderId, string strIapId, double nCurrencyAmount, string strPaymentType){
		if(!bEnableDataEyeSDK) {
			return;
		}
		// Currency is fixed to CNY. The Yijie, Lenovo and MiGu success handlers call this with
		// empty IDs and an amount of 0.
		DCVirtualCurrency.paymentSuccess(strOrderId, strIapId, nCurrencyAmount, "CNY", strPaymentType);
		FYDebug.Log("支付成功：" + strOrderId + strIapId + nCurrencyAmount + "CNY" + strPaymentType);
	}

	/// <summary>
	/// Sends one named event per type; only Achievement, ClickUseHero, ClickBuyHero,
	/// ClickBuyDiamond and ClickAddDiamond append strExt. Album, and any type not listed, sends
	/// nothing.
	/// </summary>
	public void CustomEventStatDE(CustomEventStatDEType type, string strExt = "")
	{
		if(!bEnableDataEyeSDK) {
			return;
		}
		switch(type)
		{
		case CustomEventStatDEType.Achievement:
			DCEvent.onEvent("完成成就" + strExt);
			FYDebug.Log("完成成就" + strExt);
			break;
		case CustomEventStatDEType.Album:
			break;
		case CustomEventStatDEType.ClickSkipCutScenes:
			DCEvent.onEvent("单击跳过片头按钮");
			FYDebug.Log("单击跳过片头按钮");
			break;
		case CustomEventStatDEType.ClickOpenBook:
			DCEvent.onEvent("单击翻开书本按钮");
			FYDebug.Log("单击翻开书本按钮");
			break;
		case CustomEventStatDEType.ClickUseHero:
			DCEvent.onEvent("单击使用角色按钮：" + strExt);
			FYDebug.Log("单击使用角色按钮：" + strExt);
			break;
		case CustomEventStatDEType.ClickBuyHero:
			DCEvent.onEvent("单击购买角色按钮：" + strExt);
			FYDebug.Log("单击购买角色按钮：" + strExt);
			break;
		case CustomEventStatDEType.ClickBuyDiamond:
			DCEvent.onEvent("单击购买钻石按钮：" + strExt);
			FYDebug.Log("单击购买钻石按钮：" + strExt);
			break;
		case CustomEventStatDEType.ClickPausePanelContinue:
			DCEvent.onEvent("单击暂停界面继续按钮");
			FYDebug.Log("单击暂停界面继续按钮");
			break;
		case CustomEventStatDEType.ClickPausePanelRestart:
			DCEvent.onEvent("单击暂停界面重新开始按钮");
			FYDebug.Log("单击暂停界面重新开始按钮");
			break;
		case CustomEventStatDEType.ClickPausePanelExitLevel:
			DCEvent.onEvent("单击暂停界面退出关卡按钮");
			FYDebug.Log("单击暂停界面退出关卡按钮");
			break;
		case CustomEventStatDEType.ClickAddPower:
			DCEvent.onEvent("单击补充体力按钮");
			FYDebug.Log("单击补充体力按钮");
			break;
		case CustomEventStatDEType.ClickAddDiamond:
			DCEvent.onEvent("单击补充钻石按钮" + strExt);
			FYDebug.Log("单击补充钻石按钮" + strExt);
			break;
		case CustomEventStatDEType.ClickExitPanelOk:
			DCEvent.onEvent("单击退出界面确认按钮");
			FYDebug.Log("单击退出界面确认按钮");
			break;
		case CustomEventStatDEType.ClickExitPanelCancel:
			DCEvent.onEvent("单击退出界面取消按钮");
			FYDebug.Log("单击退出界面取消按钮");
			break;
		case CustomEventStatDEType.ClickLoginReward:
			DCEvent.onEvent("单击登录奖励界面领取按钮");
			FYDebug.Log("单击登录奖励界面领取按钮");
			break;
		}
	}

	private void DCConfigUpdateSuccess(string msg){
		if(!bEnableDataEyeSDK) {
			return;
		}
		//更新成功
		if(msg.Equals(DCConfigParams.DATAEYE_CONFIG_PARAMS_UPDATE_COMPLETE)){
			// Runs only on the update-complete message: it logs paymode (default 1) and then
			// recomputes bGameGiftMode from DCConfigGetGameMode.
			DCConfigGetValue();	
			//更改游戏模式
			this.bGameGiftMode = (DCConfigGetGameMode() == 2 ? true : false);
			
		}
	}

	//取得在线参数的值
	public void DCConfigGetValue(){
		if(!bEnableDataEyeSDK) {
			return;
		}
		FYDebug.Log("DataEye在线参数 paymode = " + DCConfigParams.getParameterInt("paymode", 1));
	}
	
	//获取游戏模式
	public int DCConfigGetGameMode(){
		// Returns 0 regardless of the online parameters, so bGameGiftMode ends up false after
		// every completed update.
		return 0;
	}

	#endregion

	#region  KTPlay

	public void OnShowKTPlay(){
		if(bCanUsedKTPlay){
			KTPlay.Show();
		}
	}

	void initKTPlay(){
		// Availability, unread-activity status, and sound start and stop are the four KTPlay
		// events handled here.
		KTPlay.SetAvailabilityChangedDelegate(new KTPlay.KTPlayAvailabilityChangedDelegate(OnAvailabilityChangedKT));
		KTPlay.SetActivityStatusChangedDelegate(new KTPlay.KTPlayActivityStatusDelegate(OnActivityStatusChangedListener));
		KTPlay.SetSoundStartDelegate(new KTPlay.KTPlayDelegate(OnKTSoundStartDelegate));
		KTPlay.SetSoundStopDelegate(new KTPlay.KTPlayDelegate(OnKTSoundStopDelegate));
	}

	public void OnLoginInKT(){
		FYDebug.Log("进入KT社区登录!");
		// Shows the KTPlay login view; the result goes to OnLoginKTResult, which also handles
		// game-user logins.
		KTAccountManager.ShowLoginView(true, new KTAccountManager.KTShowLoginViewDelegate(OnLoginKTResult));
	}

	public void OnGameUserLoginInKT(string strUserId, string strCid){
		// The KTPlay ID is a plain concatenation: user "42" with channel "7" gives "427".
		string stKTPlayId = strUserId + strCid;
		KTAccountManager.LoginWithGameUser(stKTPlayId, new KTAccountManager.KTLoginWithGameUserDelegate(OnLoginKTResult));
	}

	public void OnUpdateUserProfileKT(string nickName, string avatarFilePath, int gender){
		KTAccountManager.UpdateProfile(nickName, avatarFilePath, gender, new KTAccountManager.KTUpdateProfileDelegate(OnUpdateUserProfileKTResult));
	}

	void OnLoginKTResult(KTUser user, KTError error){
		//登录成功
		if(error == null){
			if(!user.nickname.Equals(ISingleton<UserInfoMgr>.Instance().strNickName)){
				OnUpdateUserProfileKT(ISingleton<UserInfoMgr>.Instance().strNickName, null, (int)user.gender);
			}
		}
	}

	void OnUpdateUserProfileKTResult(bool bSuccess, KTUser user, KTError error){
	}

	public bool GetKTSuppoutLoginState(){
		// Treats login as satisfied when KTPlay is disabled, so callers do not block on it.
		if(!bEnableKTPlay) return true;
		return KTAccountManager.isLoggedIn();
	}

	public void OnLoginOutKT(){
		KTAccountManager.Logout();
	}
	
	public void ShareScreenshotToKT(string imagePath ,string title, string description){
		KTPlay.ShareImageToKT(imagePath,title, description);
	}

	public void setNotificationEnableKT(bool bEnable){
	}

	void OnAvailabilityChangedKT(bool bEnabled){
		bCanUsedKTPlay = bEnabled;
		// When KTPlay becomes unavailable, the community button is hidden as well as the flag
		// being cleared.
		if(!bCanUsedKTPlay){
			ISingleton<ShowKTPlayPanelMgr>.Instance().HideKTPlayButton();
		}
	}
	
	void ViewDidAppearDelegateKT(){
		// A time scale of 0 freezes time-based gameplay while the KTPlay view is shown; the
		// disappear handler restores it to 1.
		Time.timeScale = 0;
	}

	void ViewDidDisappearDelegateKT(){
		Time.timeScale = 1;
	}

	void OnActivityStatusChangedListener(bool bActivityStatus){
		FYDebug.Log("收到新的KT社区未读消息" + bActivityStatus);
		// Broadcasts only when there are new unread messages; a false status does nothing.
		if(bActivityStatus){
			Messenger.Broadcast(UIEventType.EN_UI_SDK_KYPLAY_STATUS);
		}
		else{
			
		}
	}
	
	void OnKTSoundStartDelegate(){
		// Background music is switched off while KTPlay plays sound and switched back on when it
		// stops.
		ISingleton<SoundManager>.Instance().SetBackgroundOnOrOff(false);
	}
	
	void OnKTSoundStopDelegate(){
		ISingleton<SoundManager>.Instance().SetBackgroundOnOrOff(true);
	}

	public void OnActivityStatusChangedEnabled(bool bEnable){

	}

	#endregion

	#region 易接

	//获取设置背景音乐是否开启
	public bool IsYiJieMusicEnabled(){
		if(bEnableYiJieSDK) {
			bool isEnabled = false;
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					// The plugin returns an int, and only 1 counts as enabled; the method returns
					// false whenever the Yijie SDK is disabled.
					int ret = isMusicEnabled (curActivity.GetRawObject ());
					isEnabled = ret == 1;
				}
			}
			return isEnabled;
		} else {
			return false;
		}
	}

	//支付
	public void OnYiJiePay(string payId, GALNELOR.Action callback) {
		//易接服务器配置的计费点ID是10~13，而游戏内分别是1007~1012，故做个转换
		string yiJiePayId = payId;
		// Only 1007, 1008, 1009 and 1012 are remapped, to "10" to "13"; any other ID is passed to
		// Yijie unchanged.
		switch(payId){
		case "1007":
			yiJiePayId = "10";			//债券购买钻石
			break;
		case "1008":
			yiJiePayId = "11";		//8元月卡
			break;
		case "1009":
			yiJiePayId = "12";		//35元月卡
			break;
		case "1012":
			yiJiePayId = "13";		//战令
			break;
		}

		if(bEnableYiJieSDK) {
			string tempPayId = payId.ToString();
			// Removing first keeps the callback in the list once and moves it to the end, where
			// onPayResult takes it.
			_listYiJiePayDelegate.Remove(callback);
			_listYiJiePayDelegate.Add(callback);
			FYDebug.Log("调用易接的支付SDK，产品ID为：" + yiJiePayId + "。");
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					// "AllScene" and "onPayResult" tell the plugin which object and method receive
					// the result, so an object with that name must exist in the scene.
					pay(curActivity.GetRawObject(), yiJiePayId, "AllScene", "onPayResult");
				}
			}
		}
	}
	
	public void onPayResult (string result) {
		Debug.Log("------------PayResult=" + result);
		
		// The result is a JSON object whose "result" field is "0" for success, "1" for failure and
		// "2" for cancel; any other value only produces an empty log line.
		SFJSONObject payResult = new SFJSONObject(result);
		string tag = (string)payResult.get ("result");
		
		//添加方法动态传输, 如不需要可不写
		string customParams = (string)payResult.get("customParams");
		
		string json="";
		if ("0" == tag) {
			//这里放逻辑代码，支付成功
			this.PaySuccessDataEye(string.Empty, string.Empty, 0, string.Empty);
			if(bEnableYiJieSDK) {
				if(_listYiJiePayDelegate.Count > 0) {
					// Takes the newest pending callback; it is removed even when null, so the list
					// cannot grow with dead entries.
					int nCount = _listYiJiePayDelegate.Count -1;
					GALNELOR.Action callback = _listYiJiePayDelegate[nCount];
					if(callback != null) {
						callback();
					}
					_listYiJiePayDelegate.RemoveAt(nCount);
				}
				FYDebug.Log("支付成功，支付的产品信息。");
			}
			
			json = "pay result = pay success " + customParams;
		} else if ("1" == tag) {
			json = "pay result = pay failure" + customParams;
		} else if ("2" == tag) {
			json = "pay result = pay cancel" + customParams;
		}
		
		Debug.Log("------------json=" + json);
	}

	//查看更多游戏
	public void OnViewMoreGames(){
		if(bEnableYiJieSDK) {
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					viewMoreGames(curActivity.GetRawObject ());
				}
			}
		}
	}

	public void OnYiJieExitWithUI() {
		if(bEnableYiJieSDK) {
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					//AllScene 为测试用游戏物体，场景中必须有此游戏物体才能正确回调退出方法
					//"onExitResult"为测试方法，大家可以更改自己的退出方法
					onExitWithUI(curActivity.GetRawObject (), "AllScene", "onExitResult");
				}
			}
		}
	}

	public void onExitResult (string result)
	{
		// this.tag is the GameObject's tag, not the payment result tag.
		Debug.Log("ExitResult:"+this.tag + " result:" + result);
		Debug.Log("ExitResult ####### Application.Quit " + "");
		Application.Quit ();
	}

	//查看是否支付过itemId道具
	public bool IsYiJiePaid() {
		if(bEnableYiJieSDK) {
			bool bPaid = false;
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					// Always asks about the item ID "0"; a plugin return of 1 means paid.
					int ret = isPaid(curActivity.GetRawObject(), "0");
					bPaid = ret == 1;
				}
			}
			return bPaid;
		} else {
			return false;
		}
	}

	//自定义方法
	public void OnYiJieExtend() {
		using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity"))
			{
				// Builds a callback map naming two handler methods and a count of 2. It is nested
				// as an inline string inside the outer JSON, which also names extendCallback as
				// the general callback.
				SFJSONObject callbackmap = new SFJSONObject();
				callbackmap.put("callbackcount", "2");
				callbackmap.put("callback1","callback1");
				callbackmap.put("callback2","callback2");
				string callbackstr = callbackmap.toInlineString();
				SFJSONObject extendJson = new SFJSONObject();
				extendJson.put("callbackmap", callbackstr);
				extendJson.put("extendcallback", "extendCallback");
				string extendstr = extendJson.toString();
				Debug.Log("------------extend");
				//AllScene 为测试用游戏物体，场景中必须有此游戏物体才能正确回调其它方法
				extend (curActivity.GetRawObject (), "data", "AllScene", extendstr);
			}
		}
	}

	void extendCallback (string result){
		Debug.Log("YiJie extend:" + result);
	}
	
	void callback1 (string result) {
		Debug.Log("------------callback1=" + result);
		
		SFJSONObject setActivityResult = new SFJSONObject(result);
		string tag = (string)setActivityResult.get ("tag");
		string value = (string)setActivityResult.get ("value");
		Debug.Log("tag:" + tag + " value:" + value);
		// The callback's JSON carries a "tag" of "success" on success; callback2 follows the same
		// rule.
		if(tag.Equals("success")){
			Debug.Log("YiJie extend callback1 success");
		}else{
			Debug.Log("YiJie extend callback1 failed");
		}
	}
	
	void callback2 (string result) {
		Debug.Log("------------callback2=" + result);

		SFJSONObject setActivityResult = new SFJSONObject(result);
		string tag = (string)setActivityResult.get ("tag");
		string value = (string)setActivityResult.get ("value");
		Debug.Log("tag:" + tag + " value:" + value);
		if(tag.Equals("success")){
			Debug.Log("YiJie extend callback2 success");
		}else{
			Debug.Log("YiJie extend callback2 failed");
		}
	}
	#endregion

	#region 联想
	
	//支付
	public void OnLenovoPay(string payInfo, GALNELOR.Action callback) {
		//联想服务器配置的计费点ID与游戏内不同，故做个转换
		string lenovoPayId = payInfo;
		// Maps the game's price tiers "1" to "5" and item IDs 1007 to 1012 to Lenovo's IDs;
		// unknown IDs pass through unchanged.
		switch(payInfo){
		case "1":
			lenovoPayId = "260948";			//1元
			break;
		case "2":
			lenovoPayId = "260949";			//2元
			break;
		case "3":
			lenovoPayId = "260950";			//5元
			break;
		case "4":
			lenovoPayId = "260951";			//10元
			break;
		case "5":
			lenovoPayId = "260952";		//25元
			break;
		case "1007":
			lenovoPayId = "260957";			//债券购买钻石
			break;
		case "1008":
			lenovoPayId = "260958";			//8元月卡
			break;
		case "1009":
			lenovoPayId = "260959";			//35元月卡
			break;
		case "1012":
			lenovoPayId = "260960";			//战令
			break;
		}
		
		if(bEnableLenovoSDK) {
			Debug.Log("调用联想的支付SDK，产品ID为：" + lenovoPayId + "。");
			_listLenovoPayDelegate.Remove(callback);
			_listLenovoPayDelegate.Add(callback);
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					// Calls the Java method onPay on the current activity with the mapped ID,
					// instead of using the native plugin.
					curActivity.Call("onPay",lenovoPayId);
				}
			}
		}
	}
	
	public void onLenovoPayResult(string result) {
		Debug.Log("------------PayResult=" + result);
		// The Lenovo result is a bare string code, not JSON: "0" for success, "1" for failure, "2"
		// for cancel.
		if("0" == result) {
			//这里放逻辑代码，支付成功
			this.PaySuccessDataEye(string.Empty, string.Empty, 0, string.Empty);
			if(bEnableLenovoSDK) {
				if(_listLenovoPayDelegate.Count > 0) {
					int nCount = _listLenovoPayDelegate.Count -1;
					GALNELOR.Action callback = _listLenovoPayDelegate[nCount];
					if(callback != null) {
						callback();
					}
					_listLenovoPayDelegate.RemoveAt(nCount);
				}
				FYDebug.Log("支付成功.......");
			}
		} else if("1" == result) {
			FYDebug.Log("支付失败.......");
		} else if("2" == result) {
			FYDebug.Log("支付取消.......");
		}
		Debug.Log("------------json=" + result);
	}
	
	public void OnLenovoExitWithUI() {
		if(bEnableLenovoSDK) {
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					// Delegates the exit dialog to the activity's onExit method.
					curActivity.Call("onExit","onExit");
				}
			}
		}
	}
	#endregion

	#region 咪咕

	public void OnMiGuPay(string payInfo, GALNELOR.Action callback) {
		//咪咕服务器配置的计费点ID与游戏内不同，故做个转换
		string lenovoPayId = payInfo;
		// MiGu uses three-digit IDs: tiers "1" to "9" map to "001" to "009" and item IDs 1007 to
		// 1012 map to "010" to "013"; other IDs pass through unchanged.
		switch(payInfo){
		case "1":
			lenovoPayId = "001";			//0.1元
			break;
		case "2":
			lenovoPayId = "002";			//0.5元
			break;
		case "3":
			lenovoPayId = "003";			//1元
			break;
		case "4":
			lenovoPayId = "004";			//2元
			break;
		case "5":
			lenovoPayId = "005";			//5元
			break;
		case "6":
			lenovoPayId = "006";			//6元商城
			break;
		case "7":
			lenovoPayId = "007";			//12元商城
			break;
		case "8":
			lenovoPayId = "008";			//18元商城
			break;
		case "9":
			lenovoPayId = "009";			//25元商城
			break;
		case "1007":
			lenovoPayId = "010";			//债券购买钻石
			break;
		case "1008":
			lenovoPayId = "011";			//8元月卡
			break;
		case "1009":
			lenovoPayId = "012";			//35元月卡
			break;
		case "1012":
			lenovoPayId = "013";			//战令
			break;
		}
		
		if(bEnableMiGuSDK) {
			_listMiGuPayDelegate.Remove(callback);
			_listMiGuPayDelegate.Add(callback);
			FYDebug.Log("调用咪咕的支付SDK，产品ID为：" + lenovoPayId + "。");
			
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					curActivity.Call("onPay",lenovoPayId);
				}
			}
		}
	}
	
	public void onMiGuPayResult(string result) {
		Debug.Log("------------PayResult=" + result);
		// Same success path as Lenovo: report the statistic, then run and remove the newest MiGu
		// callback.
		if("0" == result) {
			//这里放逻辑代码，支付成功
			this.PaySuccessDataEye(string.Empty, string.Empty, 0, string.Empty);
			if(bEnableMiGuSDK) {
				if(_listMiGuPayDelegate.Count > 0) {
					int nCount = _listMiGuPayDelegate.Count -1;
					GALNELOR.Action callback = _listMiGuPayDelegate[nCount];
					if(callback != null) {
						callback();
					}
					_listMiGuPayDelegate.RemoveAt(nCount);
				}
				FYDebug.Log("支付成功.......");
			}
		} else if("1" == result) {
			FYDebug.Log("支付失败.......");
		} else if("2" == result) {
			FYDebug.Log("支付取消.......");
		}
		Debug.Log("------------json=" + result);
	}
	
	public void OnMiGuExitWithUI() {
		FYDebug.Log("OnMiGuExitWithUI.......");
		if(bEnableMiGuSDK) {
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					// Delegates the exit to the activity's onExitGame method.
					curActivity.Call("onExitGame","onExitGame");
				}
			}
		}
	}
	#endregion

	#region 华为

	//支付
	public void OnHuaWeiPay(string payInfo, GALNELOR.Action callback) {
		//华为服务器配置的计费点ID与游戏内不同，故做个转换
		string huaWeiPayId = payInfo;
		// Uses the same three-digit mapping as MiGu.
		switch(payInfo){
		case "1":
			huaWeiPayId = "001";			//1元
			break;
		case "2":
			huaWeiPayId = "002";			//2元
			break;
		case "3":
			huaWeiPayId = "003";			//5元
			break;
		case "4":
			huaWeiPayId = "004";			//10元
			break;
		case "5":
			huaWeiPayId = "005";		//25元
			break;
		case "6":
			huaWeiPayId = "006";			//6元商城
			break;
		case "7":
			huaWeiPayId = "007";			//12元商城
			break;
		case "8":
			huaWeiPayId = "008";			//18元商城
			break;
		case "9":
			huaWeiPayId = "009";			//25元商城
			break;
		case "1007":
			huaWeiPayId = "010";			//债券购买钻石
			break;
		case "1008":
			huaWeiPayId = "011";			//8元月卡
			break;
		case "1009":
			huaWeiPayId = "012";			//35元月卡
			break;
		case "1012":
			huaWeiPayId = "013";			//战令
			break;
		}
		
		if(bEnableHuaWeiSDK) {
			_listHuaWeiPayDelegate.Remove(callback);
			_listHuaWeiPayDelegate.Add(callback);
			FYDebug.Log("调用华为的支付SDK，产品ID为：" + huaWeiPayId + "。");
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					curActivity.Call("onPay",huaWeiPayId);
				}
			}
		}
	}
	
	public void onHuaWeiPayResult(string result) {
		Debug.Log("------------PayResult=" + result);
		// Unlike the other store handlers, a Huawei success does not call PaySuccessDataEye.
		if("0" == result) {
			//这里放逻辑代码，支付成功
			if(bEnableHuaWeiSDK) {
				if(_listHuaWeiPayDelegate.Count > 0) {
					int nCount = _listHuaWeiPayDelegate.Count -1;
					GALNELOR.Action callback = _listHuaWeiPayDelegate[nCount];
					if(callback != null) {
						callback();
					}
					_listHuaWeiPayDelegate.RemoveAt(nCount);
				}
				FYDebug.Log("支付成功.......");
			}
		} else if("1" == result) {
			FYDebug.Log("支付失败.......");
		} else if("2" == result) {
			FYDebug.Log("支付取消.......");
		}
		Debug.Log("------------json=" + result);
	}
	#endregion
		
	#region 四方

	public void OnSDKLoginCallBack(string age)
	{
		// PlayerPrefs returns 0 when "userAge" is unset. int.Parse throws a FormatException if the
		// SDK passes a non-numeric age.
		int userAge = PlayerPrefs.GetInt("userAge");
		int sdkAge = int.Parse(age);
		UnityEngine.Debug.Log ("------------OnSDKLoginCallBack:  userAge = " + userAge + "//sdkAge = " + sdkAge);
		// Stores the SDK age only when it changed, then reads it back so the check below uses the
		// stored value.
		if(userAge != sdkAge) {
			PlayerPrefs.SetInt("userAge", sdkAge);
			userAge = PlayerPrefs.GetInt("userAge");
			UnityEngine.Debug.Log ("------------userAge = " + userAge);
		}

		// Only users under 18 get the play-time countdown.
		if(userAge < 18) {
			checkGameTime();
		}
	}
	
	public void checkGameTime(){
		currentTime = TimesMgr.GetCurrMillisecond();
		// On the first login there is no stored time, so the full allowance is granted and the
		// countdown starts at once.
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("loginTime"))){	
			FYDebug.Log("First Login Game......");
			PlayerPrefs.SetString("loginTime", currentTime.ToString());
			healthyTime	=	HealthyGameTime;
			AddCountdown();
			
		}else{
			// TryParse leaves 0 when the stored value is not a number. The new login time is saved
			// before the comparison, so the next call compares against this one.
			long.TryParse(PlayerPrefs.GetString("loginTime"), out lastLoginTime);
			PlayerPrefs.SetString("loginTime", currentTime.ToString());
			// On a new day, CheckIsOneDay has already reset healthyTime to the full allowance, so
			// only the same-day case needs the remaining time.
			if(CheckIsOneDay(currentTime,lastLoginTime)) {		
				// "false" is the marker AddCountdown writes when the allowance has run out, so the
				// tip is shown and no countdown starts.
				if (PlayerPrefs.GetString("remnantHealthyGameTime") == "false") {
					FYDebug.Log("remnantHealthyGameTime  is  false");
					ShowTips(TextTipsPanel.TipsTpye.gametime, "您已经玩了很久了，休息一下~~明天再来吧！", pos);
					return;
				} else {
					exitTime = ISingleton<UserInfoMgr>.Instance().ExitTime;
					// An empty stored value parses to 0 and is then replaced by the full
					// allowance.
					long.TryParse(PlayerPrefs.GetString("remnantHealthyGameTime"), out remnantHealthyGameTime);
					if (string.IsNullOrEmpty(PlayerPrefs.GetString("remnantHealthyGameTime"))) {
						remnantHealthyGameTime = HealthyGameTime;
					}
					// Subtracts the last session's length. With 5,400,000 ms remaining, a login at
					// T and an exit at T + 1,800,000, the new countdown is 3,600,000 ms.
					healthyTime = remnantHealthyGameTime - (exitTime - lastLoginTime);
					// A missing exit time (0), or one earlier than the last login, means the
					// session length is unknown, so the full allowance is used.
					if (exitTime == 0 || exitTime < lastLoginTime) {
						healthyTime = HealthyGameTime;
					}
				}
				
			}
			// Saves the countdown length about to start, so a later same-day login subtracts from
			// it.
			PlayerPrefs.SetString ("remnantHealthyGameTime", healthyTime.ToString ());
			FYDebug.Log ("lastLoginTime = " + lastLoginTime + " exitTime = " + exitTime + " healthyTime = " + healthyTime + " currentTime = " + currentTime);
			AddCountdown();
		}
	}
	
	private void AddCountdown(){
		// When the countdown finishes, writing "false" blocks later same-day logins as well as
		// showing the tip now.
		TimesMgr.Instance().AddEvent(CountDownType.gameTime, new TimesMgrItemInfo(healthyTime, delegate(TimesMgrItemInfo info, bool bFinish) {
			if(bFinish) {
				PlayerPrefs.SetString("remnantHealthyGameTime", "false");
				ShowTips(TextTipsPanel.TipsTpye.gametime, "您已经玩了很久了，休息一下~~明天再来吧！", pos);
			}
		}));
	}
	
	public bool CheckIsOneDay(long currentTime,long lastLoginTime ) {
		// Converts milliseconds to whole-day indexes by integer division by 86,400,000. For
		// example, 172,800,005 ms and 172,799,999 ms fall on days 2 and 1.
		long currDay	=	currentTime / 1000 / 60 / 60 / 24;
		long lastDay	=	lastLoginTime / 1000 / 60 / 60 / 24;
		
		// Only a strictly later day counts as new and resets healthyTime as a side effect; an
		// earlier or equal day counts as the same day.
		if (currDay > lastDay) {
			FYDebug.Log("is new day");
			healthyTime = HealthyGameTime;
			return false;
		} else {
			return true;
		}
	}
	
	public void OnExitCallBack(string data)
	{
		FYDebug.Log("OnExitCallBack " + data);
		
		// Quits directly when the SDK reports that the user confirmed exit.
		Application.Quit();
	}
	
	public void OnSDKPay(PayInfo payInfo, GALNELOR.Action callback)
	{
		// The age and limit check runs before anything else; it also sets reChargeNum and the tip
		// text as side effects.
		if(CheckUserPay(payInfo.price)) {
			// PayInfo is serialized with LitJson and passed whole to the activity's onPay.
			string json = JsonMapper.ToJson(payInfo);
			
			if(bEnableSDK) {
				_listSDKPayDelegate.Remove(callback);
				_listSDKPayDelegate.Add(callback);
				FYDebug.Log("调用支付SDK，产品信息为：" + json + "。");
				using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						curActivity.Call("onPay",json);
					}
				}
			}
		
		} else {
			// Shows the message CheckUserPay left in tips, either the limit text or the under-8
			// text.
			ShowTips(TextTipsPanel.TipsTpye.pay, tips, pos);
		}

	}
	
	public void ShowTips(TextTipsPanel.TipsTpye tipsTpye, string tips, Vector2 pos) {
		ISingleton<TextTipsPanelMgr>.Instance().ShowTips(tips, pos, tipsTpye);
	}
	
	public bool CheckUserPay(int price) {
		// The default refusal text, replaced only for the under-8 case.
		tips = "充值限额，无法继续充值";
		int userAge = PlayerPrefs.GetInt("userAge");
		int userRecharge = ISingleton<UserInfoMgr>.Instance().nRechargeTotal;
		reChargeNum = userRecharge + price;
		FYDebug.Log("userAge = " + userAge + "//userRecharge = " + userRecharge + "//price = " + price + "//reChargeNum = " + reChargeNum);
		// Adults always pass. At 16 or 17, a single payment up to 100 passes if the new total
		// stays at or below 400; for example, 300 already paid plus 100 gives 400, which passes.
		if(userAge >= 18) {
			return true;
		} else if (userAge >= 16 && price <= 100 && reChargeNum <= 400) {
			return true;
		} else if (userAge >= 8) {
			if(price <= 50 && reChargeNum <= 200) {
				return true;
			}
		} else if(userAge < 8) {
			// An unset age reads as 0, so a user without a stored age falls into this branch and
			// is refused.
			tips = "实名认证失败或未满八周岁，无法进行充值";
		}
		return false;
	}

	
	public void onSDKPayResult(string result) {
		Debug.Log("------------PayResult=" + result);
		if("0" ==result) {
			//这里放逻辑代码，支付成功
			if(bEnableSDK) {
				// Runs and removes the newest pending SDK callback, as the other stores do.
				if(_listSDKPayDelegate.Count > 0) {
					int nCount = _listSDKPayDelegate.Count -1;
					GALNELOR.Action callback = _listSDKPayDelegate[nCount];
					if(callback != null) {
						callback();
					}
					_listSDKPayDelegate.RemoveAt(nCount);
				}

				FYDebug.Log("支付成功.......");
				// Commits the total that CheckUserPay projected for this purchase.
				FYDebug.Log("reChargeNum......." + reChargeNum);
				//增加本次充值额
				ISingleton<UserInfoMgr>.Instance().nRechargeTotal = reChargeNum;
			}


		} else if("1" == result) {
			FYDebug.Log("支付失败.......");
		} else if("2" == result) {
			FYDebug.Log("支付取消.......");
		}
		Debug.Log("------------json=" + result);
	}
	
	public void OnSDKExitWithUI() {
		FYDebug.Log("OnSDKExitWithUI.......");
		using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
				// Asks the activity whether the SDK provides its own exit window; if not, the
				// game's exit panel is shown instead.
				hasExitWindow = curActivity.Call<bool>("hasExitWindow");
			}
		}
		FYDebug.Log("hasExitWindow......." + hasExitWindow);
		if(!hasExitWindow) {
			OnGameQuit();
		} else {
			if(bEnableSDK) {
				using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
						curActivity.Call("onExitGame","onExitGame");
					}
				}
			}
		}
	}
	#endregion

	#region 四方SDK数据统计
	/// <summary>
	/// Records the game data_ SD.
	/// </summary>
	public void OnRecordGameData_SDK(string data)
	{
		FYDebug.Log("OnRecordGameData_SDK.......");
		// Forwards the data string to the activity's OnRecordGameData method.
		if(bEnableSDK) {
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					curActivity.Call("OnRecordGameData",data);
				}
			}
		}
	}

	public void OnRecord(string data)
	{
		Logger.Info ("当前关卡为："+data);
		
		//Android ---Chapter_gate
		if(bEnableSDK) {
			// OnRecordGameData_SDK checks bEnableSDK again; this call is also where the level data
			// is logged first.
			OnRecordGameData_SDK(data);
		}
	}
	#endregion
}
