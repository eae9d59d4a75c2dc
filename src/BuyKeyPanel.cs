/*
 * Offers a key either for free, when UserInfoMgr allows it, or for 20 diamonds, sending players
 * with too few diamonds to the diamond shop. Enabling the panel decides which of the two buttons
 * shows and registers the click handlers plus a TimesMgr countdown callback for keys. That
 * callback then keeps the buttons and the countdown label in step with the timer. Both ways of
 * getting a key end by showing the get panel with one key.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyKeyPanel : BaseWindow {
	public UIButton btnClose;
	public UIButton btnGetKey;
	public UIButton btnBuyKey;
	public UILabel labGetKeyCountDown;
	bool _bInitListener;
	#region 语言

	/********语言********/
	public UILabel labTitle;
	public UILabel labFreeGetKey;
	public UILabel labBtnFreeGetKey;
	#endregion

	#region 方法
	void Awake() {
		InitData();
	}
	void OnEnable() {
		InitUI();
		AddListener();
	}
	void OnDisable() {
		RemoveListener();
	}
	void InitData() {

	}

	void InitUI() {
		var userInfo = ISingleton<UserInfoMgr>.Instance();
		// Exactly one of the two buttons is visible; the countdown label stays hidden until the
		// key countdown reports a tick.
		btnBuyKey.gameObject.SetActive(!userInfo.CanGetFreeKey);
		btnGetKey.gameObject.SetActive(userInfo.CanGetFreeKey);
		labGetKeyCountDown.gameObject.SetActive(false);

		labTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("BuyKeyPanel_text1");
		labFreeGetKey.text = ISingleton<LocalizationMgr>.Instance().GetString("BuyKeyPanel_text2");
		labBtnFreeGetKey.text = ISingleton<LocalizationMgr>.Instance().GetString("BuyKeyPanel_text2");
	}

	void AddListener() {
		if (_bInitListener)
			return;
		_bInitListener = true;
		UtilityFunction.AddButtonClickListener(btnGetKey, OnClickBtnGetKey);
		UtilityFunction.AddButtonClickListener(btnBuyKey, OnClickBtnBuyKey);
		UtilityFunction.AddButtonClickListener(btnClose, OnClickBtnClose);
		TimesMgr.Instance().AddEventCallback(CountDownType.kKey, OnKeyCountDown);
	}
	void RemoveListener() {
		if (!_bInitListener)
			return;
		_bInitListener = false;
		UtilityFunction.RemoveButtonClickListener(btnGetKey);
		UtilityFunction.RemoveButtonClickListener(btnBuyKey);
		UtilityFunction.RemoveButtonClickListener(btnClose);
		TimesMgr.Instance().RemoveEventCallback(CountDownType.kKey, OnKeyCountDown);
	}
	// 关闭
	void OnClickBtnClose(GameObject go) {
		ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_BUYKEY_PANEL);
	}

	// 领取
	void OnClickBtnGetKey(GameObject go) {
		var userInfo = ISingleton<UserInfoMgr>.Instance();
		if (userInfo.CanGetFreeKey) {
			// The free flag is cleared before anything else so a second click cannot claim another
			// free key; then the buttons swap and one key is shown in the get panel.
			userInfo.CanGetFreeKey = false;
			TimesMgr.Instance().AddEventCallback(CountDownType.kKey, OnKeyCountDown);
			btnGetKey.gameObject.SetActive(false);
			btnBuyKey.gameObject.SetActive(true);
			GetInfo getInfo = new GetInfo();
			getInfo.nNum = 1;
			getInfo.eType = GetPropType.kKey;
			List<GetInfo> lst = new List<GetInfo>();
			lst.Add(getInfo);
			ISingleton<GetPanelMgr>.Instance().ShowGetPanel(lst);
		}
	}

	// 购买钥匙
	void OnClickBtnBuyKey(GameObject go) {
		var userInfo = ISingleton<UserInfoMgr>.Instance();
		// The price is 20 diamonds: with 19 the diamond shop opens and nothing is spent; with 25
		// the balance drops to 5 and one key is shown.
		if (userInfo.Diamond < 20) {
			ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
		}
		else {
			userInfo.Diamond -= 20;
            GetInfo getInfo = new GetInfo();
			getInfo.nNum = 1;
			getInfo.eType = GetPropType.kKey;
			List<GetInfo> lst = new List<GetInfo>();
			lst.Add(getInfo);
			ISingleton<GetPanelMgr>.Instance().ShowGetPanel(lst);
		}
	}

	/// <summary>
	/// While the countdown runs, the label shows the remaining time and only the buy button is
	/// offered; on finish the label is hidden, reset to 00:00:00, and the free button returns.
	/// </summary>
	void OnKeyCountDown(TimesMgrItemInfo info, bool bFinish) {
		if (bFinish) {
			labGetKeyCountDown.gameObject.SetActive(false);
			labGetKeyCountDown.text = "00:00:00";
			btnGetKey.gameObject.SetActive(true);
			btnBuyKey.gameObject.SetActive(false);
		}
		else {
			labGetKeyCountDown.gameObject.SetActive(true);
			labGetKeyCountDown.text = info.TimeToString(TimesFormatType.kColonNoDayAddZero);
			btnGetKey.gameObject.SetActive(false);
			btnBuyKey.gameObject.SetActive(true);
		}
	}
	#endregion
}
