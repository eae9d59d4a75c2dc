/*
 * Shows one row of a power purchase list. SetData fills the icon and labels from a
 * BuyPowerItemInfo. The buy button spends the row's diamond cost and shows the power gained, or
 * opens the diamond shop when the balance is short.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain data for a row: nNum is the base amount, nGive the bonus added on top, and nCost the
/// diamond price.
/// </summary>
public class BuyPowerItemInfo {
	public int nNum;
	public int nGive;
	public int nCost;
	public string strImage = string.Empty;
}

// 体力购买子项
public class BuyPowerItem : MonoBehaviour {
	public UISprite sprPower;       // 体力图标
	public UILabel labNum;          // 体力数量
	public UILabel labBuy;          // 买XX
	public UIButton btnBuy;         // 购买按钮
	BuyPowerItemInfo _itemInfo;     // 子项信息
	bool _bInitListener;

	#region 方法
	void Awake() {
		InitData();
	}
	void OnEnable() {
		AddListener();
	}
	void OnDisable() {
		RemoveListener();
	}
	void InitData() {
	}
	void AddListener() {
		if (_bInitListener)
			return;
		_bInitListener = true;
		UtilityFunction.AddButtonClickListener(btnBuy, OnClickBuy);
	}
	void RemoveListener() {
		if (!_bInitListener)
			return;
		_bInitListener = false;
		UtilityFunction.RemoveButtonClickListener(btnBuy);
	}
	void OnClickBuy(GameObject go) {
		// Clicks before SetData has run are ignored.
		if (_itemInfo == null)
			return;
		if (ISingleton<UserInfoMgr>.Instance().Diamond < _itemInfo.nCost) {
			ISingleton<BuyDiamondPanelMgr>.Instance().ShowBuyDiamondPanel();
		}
		else {
			ISingleton<UserInfoMgr>.Instance().Diamond -= _itemInfo.nCost;
            SDKController.GetSingleton().LostDiamondDataEye("购买体力", _itemInfo.nCost, ISingleton<UserInfoMgr>.Instance().Diamond);
            GetInfo getInfo = new GetInfo();
			// The bonus is paid together with the base amount, so with nNum 5 and nGive 2 the get
			// panel shows 7 power.
			getInfo.nNum = _itemInfo.nNum + _itemInfo.nGive;
			getInfo.eType = GetPropType.kPower;
			List<GetInfo> lst = new List<GetInfo>();
			lst.Add(getInfo);
			ISingleton<GetPanelMgr>.Instance().ShowGetPanel(lst);
            SDKController.GetSingleton().GainPowerDataEye("购买体力", getInfo.nNum, ISingleton<UserInfoMgr>.Instance().Power);
		}
	}
	#endregion

	#region 接口

	public void SetData(BuyPowerItemInfo info) {
		if (info == null)
			return;
		_itemInfo = info;
		sprPower.spriteName = info.strImage;
		string strNum = string.Empty;
		// With no bonus, only the bold amount shows; with nNum 5 and nGive 2 the label reads 5
		// followed by a yellow plus and a green 2.
		if (info.nGive <= 0) {
			strNum = "[b]" + info.nNum + "[-]";
		}
		else {
			strNum = "[b]" + info.nNum + UtilityFunction.AddColorTag("+", "ffff00") + UtilityFunction.AddColorTag(info.nGive, "00ff00") + "[-]";
		}
		labNum.text = strNum;
		labBuy.text = "[b]" + info.nCost + "[-]";
		gameObject.SetActive(true);
	}

	#endregion
}
