/*
 * Sells a fixed 10 power for 60 diamonds, opening the diamond shop instead when the balance is
 * below 60, and logs each button click as a custom stat event. PayCompleteHandleEvent is a public
 * entry point that shows the same 10 power without touching diamonds. In gift mode it may follow
 * up with the gift panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyPowerPanel : BaseWindow {
	public UIButton btnClose;	// 关闭按钮
	public UIButton btnBuy;     // 购买体力按钮
	bool _bInitListener;
	#region 语言

	/********语言********/
	public UILabel labTitle;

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
		labTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("BuyPowerPanel_title");
	}
	void AddListener() {
		if (_bInitListener)
			return;
		_bInitListener = true;
		UtilityFunction.AddButtonClickListener(btnBuy, OnClickBtnBuyPower);
		UtilityFunction.AddButtonClickListener(btnClose, OnClickBtnClose);
	}
	void RemoveListener() {
		if (!_bInitListener)
			return;
		_bInitListener = false;
		UtilityFunction.RemoveButtonClickListener(btnBuy);
		UtilityFunction.RemoveButtonClickListener(btnClose);
	}
	// 关闭
	void OnClickBtnClose(GameObject go) {
		ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_BUYPOWER_PANEL);
	}

	// 购买体力
	void OnClickBtnBuyPower(GameObject go) {
		var userInfo = ISingleton<UserInfoMgr>.Instance();
		// With 59 diamonds the shop opens and nothing changes; with 100 the balance drops to 40
		// and 10 power is shown.
		if (userInfo.Diamond < 60) {
			ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
		}
		else {
			userInfo.Diamond -= 60;
            SDKController.GetSingleton().LostDiamondDataEye("购买体力", 60, ISingleton<UserInfoMgr>.Instance().Diamond);
            GetInfo getInfo = new GetInfo();
			getInfo.nNum = 10;
			getInfo.eType = GetPropType.kPower;
			List<GetInfo> lst = new List<GetInfo>();
			lst.Add(getInfo);
			ISingleton<GetPanelMgr>.Instance().ShowGetPanel(lst);
		}
        // Recorded on every click, whether or not the purchase went through.
        SDKController.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickAddPower);
    }

    public void PayCompleteHandleEvent()
    {
        GetInfo getInfo = new GetInfo();
        getInfo.nNum = 10;
        getInfo.eType = GetPropType.kPower;
        List<GetInfo> lst = new List<GetInfo>();
        lst.Add(getInfo);
        ISingleton<GetPanelMgr>.Instance().ShowGetPanel(lst);
        SDKController.GetSingleton().GainPowerDataEye("购买体力", getInfo.nNum, ISingleton<UserInfoMgr>.Instance().Power);


        // The gift panel opens only when gift mode is on and UserInfoMgr reports state 0 for
        // package ID 3.
        if (SDKController.GetSingleton().bGameGiftMode && ISingleton<UserInfoMgr>.Instance().GetPackageIDState(3) == 0)
        {
            ISingleton<GiftPanelMgr>.Instance().ShowGiftPanel(GiftPanelMgr.GiftType.kPlayPackage, GiftPanelMgr.GiftPanelOpenType.kOtherPanel);
        }
    }
	#endregion
}
