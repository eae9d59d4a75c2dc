/*
 * Lists diamond purchase offers in a scrollable grid and closes itself through the window manager.
 * Each time the panel is enabled it registers its buttons once and rebuilds the grid from
 * BuyDiamondConfigMgr. Every config entry is copied into a BuyDiamondItemInfo and handed to a
 * fresh copy of the item template. The previous and next buttons page by nudging the scrollbar
 * rather than by moving the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyDiamondPanel : BaseWindow {
	public GameObject goGrid;
	public GameObject goItem;
	public UIButton btnClose;
	public UIButton btnPrevious;
	public UIButton btnNext;
	public UIScrollView scrollView;
	public UIScrollBar scrollbar;
	/// <summary>
	/// Guards registration so repeated OnEnable or OnDisable calls add or remove the button
	/// handlers only once.
	/// </summary>
	bool _bInitListener;
	#region 语言

	/********语言********/
	public UILabel labTitle;
	#endregion

	#region 方法
	void Awake() {
		InitData();
	}

    void Start()
    {
        UIPanel panel = transform.GetComponent<UIPanel>();
        if (panel != null)
        {
            // Draws the scroll view's clipped content one depth above this panel so the offers
            // render on top of the window background.
            scrollView.panel.depth = panel.depth + 1;
        }
		labTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("BuyDiamondPanel_title");
    }

    void OnEnable() {
		AddListener();
		GetData();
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
		UtilityFunction.AddButtonClickListener(btnClose, OnClickClose);
		UtilityFunction.AddButtonClickListener(btnPrevious, OnClickPrevious);
		UtilityFunction.AddButtonClickListener(btnNext, OnClickNext);
	}

	void RemoveListener() {
		if (!_bInitListener)
			return;
		_bInitListener = false;
		UtilityFunction.RemoveButtonClickListener(btnClose);
		UtilityFunction.RemoveButtonClickListener(btnPrevious);
		UtilityFunction.RemoveButtonClickListener(btnNext);
	}
	/// <summary>
	/// Old rows are destroyed first so reopening the panel never duplicates offers; goItem serves
	/// only as a template, and each entry gets its own child copy.
	/// </summary>
	void GetData() {
		// 删除
		NGUITools.DestroyChildren(goGrid.transform);
		// 填充
		var data = ISingleton<BuyDiamondConfigMgr>.Instance().GetBuyDiamondConfigDict();
		foreach (KeyValuePair<int, BuyDiamondConfig> item in data) {
			BuyDiamondConfig itemConfig = item.Value;
			BuyDiamondItemInfo itemInfo = new BuyDiamondItemInfo();
			itemInfo.nID = itemConfig.nID;
			itemInfo.nGive = itemConfig.nGive;
			itemInfo.fCost = itemConfig.fCost;
			itemInfo.nNum = itemConfig.nNum;
			itemInfo.strImage = itemConfig.strImage;
			itemInfo.fGivePercent = itemConfig.fGivePercent;
			GameObject go = NGUITools.AddChild(goGrid, goItem);
			if (go != null) {
				BuyDiamondItem itemRb = go.GetComponent<BuyDiamondItem>();
				// A copy lacking a BuyDiamondItem component stays in the grid without data.
				if (itemRb != null) {
					itemRb.SetData(itemInfo);
				}
			}
		}
		// Resets the view to the start, and repositionNow makes the UIGrid lay out the new
		// children on its next update.
		scrollbar.value = 0f;
		goGrid.GetComponent<UIGrid>().repositionNow = true;
	}
	void OnClickClose(GameObject go) {
		ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_BUYDIAMOND_PANEL);
	}

	// 上一页
	void OnClickPrevious(GameObject go) {
		// Each click moves a tenth of the scrollbar's 0 to 1 range, so ten clicks cross the whole
		// list.
		scrollbar.value -= 0.1f;
	}

	// 下一页
	void OnClickNext(GameObject go) {
		scrollbar.value += 0.1f;
	}
	#endregion
}
