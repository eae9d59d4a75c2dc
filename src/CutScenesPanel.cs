/*
 * Plays an intro made of stacked scene objects that the player clicks through, fading each one out
 * before moving to the next, and then hands over to the main scene. On enable it fills the
 * localized texts and fades a black start overlay from opaque to clear over one second. When
 * CutScenesPanelMgr asks for it, the callback stored there fires as that fade ends. Per-scene
 * tweens and playing flags are kept in lists parallel to goCutScenesList. The skip button and the
 * last scene both ask MainScenePanelMgr for the main scene and close this window when its fade
 * finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CutScenesPanel : BaseWindow {
	public UIPanel panel;
	public List<GameObject> goCutScenesList = new List<GameObject>();
	List<EventDelegate> _edClickCutScenesList = new List<EventDelegate>();
	/// <summary>
	/// Sized once in InitData to match goCutScenesList and indexed by _nCurrIndex, so a scene added
	/// to goCutScenesList after Awake would have no matching entry.
	/// </summary>
	List<bool> _bTweenPlayList = new List<bool>();
	int _nCurrIndex;
	bool _bInitListener;
	public UITexture textureStartBg;
	List<Tweener> _tweenerList = new List<Tweener>();
	#region 语言

	/********语言********/
	public UILabel labCutScenes1;
	public UILabel[] labCutScenes2;
	public UISprite[] imgCutScenes2;
	public UILabel[] labCutScenes3;
	public UILabel labCutScenes4;
	public UIButton btnSkip;

	#endregion

	void Awake() {
		InitData();
        ISingleton<SoundManager>.Instance().PlayBackgroundAudio("music_start_anim", false);
    }

    void OnEnable() {
		InitUI();
		AddListener();
	}
	void OnDisable() {
		RemoveListener();
	}

	void InitUI() {
		labCutScenes1.text = ISingleton<LocalizationMgr>.Instance().GetString("CutScenes_Text1");
		// The arrays must hold at least three, two and five entries; keys are built by appending
		// the index, so the first pass reads CutScenes_Text21.
		for (int i = 1; i <= 3; ++i) {
			string strKey = "CutScenes_Text2" + i;
			labCutScenes2[i - 1].text = ISingleton<LocalizationMgr>.Instance().GetString(strKey);
		}
		imgCutScenes2[0].spriteName = ISingleton<LocalizationMgr>.Instance().GetString("CutScenes_img1");
		imgCutScenes2[1].spriteName = ISingleton<LocalizationMgr>.Instance().GetString("CutScenes_img2");
		for (int i = 1; i <= 5; ++i) {
			string strKey = "CutScenes_Text3" + i;
			labCutScenes3[i - 1].text = ISingleton<LocalizationMgr>.Instance().GetString(strKey);
		}
		labCutScenes4.text = ISingleton<LocalizationMgr>.Instance().GetString("CutScenes_Text4");

        // The flag is read on every enable, so the mode set by the last CutScenesPanelMgr call
        // decides whether the callback runs.
        if (ISingleton<CutScenesPanelMgr>.Instance()._bAlpha)
        {
            DOTween.To(alpha => {
                textureStartBg.color = new Color(0, 0, 0, alpha);
            }, 1, 0, 1).OnComplete(() =>
            {
                if (ISingleton<CutScenesPanelMgr>.Instance().animCompleteCallback != null)
                {
                    ISingleton<CutScenesPanelMgr>.Instance().animCompleteCallback();
                }
            });
        }
        else
        {
            DOTween.To(alpha => {
                textureStartBg.color = new Color(0, 0, 0, alpha);
            }, 1, 0, 1);
        }
	}

	void InitData() {
		_nCurrIndex = 0;
		_tweenerList.Clear();
		for (int i = 0; i < goCutScenesList.Count; ++i) {
			_tweenerList.Add(null);
		}
		_bTweenPlayList.Clear();
		for (int i = 0; i < goCutScenesList.Count; ++i) {
			_bTweenPlayList.Add(false);
		}
	}

	void AddListener() {
		if (_bInitListener)
			return;
		_bInitListener = true;
		for (int i = 0; i < goCutScenesList.Count; ++i) {
			UIEventListener.Get(goCutScenesList[i]).onClick = onClickCutScenes;
		}
		UtilityFunction.AddButtonClickListener(btnSkip, onClickSkip);
	}

	void RemoveListener() {
		if (!_bInitListener)
			return;
		_bInitListener = false;
		for (int i = 0; i < goCutScenesList.Count; ++i) {
			UIEventListener.Get(goCutScenesList[i]).onClick = null;
		}
		UtilityFunction.RemoveButtonClickListener(btnSkip);
	}

	// 点击剧情图
	void onClickCutScenes(GameObject go) {
		// A click during a fade completes it at once, which runs its OnComplete and advances the
		// index; a click while idle starts a one-second fade of the current scene. With four
		// scenes, indices 0 to 2 fade this way and a click on index 3 goes to the main scene. With
		// an empty list no branch matches, so clicks do nothing.
		if (_nCurrIndex < goCutScenesList.Count - 1) {
			if (_bTweenPlayList[_nCurrIndex]) {
				if (_tweenerList[_nCurrIndex] != null)
					_tweenerList[_nCurrIndex].Complete();
			}
			else {
				_bTweenPlayList[_nCurrIndex] = true;
				_tweenerList[_nCurrIndex] = DOTween.To(alpha => {
					goCutScenesList[_nCurrIndex].GetComponent<UIWidget>().alpha = alpha;
				}, 1, 0, 1).OnComplete(() => {
					// The flag is cleared and the scene hidden before the index moves on, since
					// the alpha setter and this callback both read _nCurrIndex.
					_bTweenPlayList[_nCurrIndex] = false;
					goCutScenesList[_nCurrIndex].gameObject.SetActive(false);
					_nCurrIndex++;
				});
			}
		}
		else if (_nCurrIndex == goCutScenesList.Count - 1) {
			goCutScenesList[_nCurrIndex].gameObject.SetActive(false);
            ISingleton<MainScenePanelMgr>.Instance().ShowMainScenePanelWithAlphaAnim(() =>
            {
                ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_CUTSCENES_PANEL);
            });
        }
	}

	// 点击跳过
	void onClickSkip(GameObject go) {
        ISingleton<MainScenePanelMgr>.Instance().ShowMainScenePanelWithAlphaAnim(() =>
        {
            ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_CUTSCENES_PANEL);
        });
        SDKController.GetSingleton().CustomEventStatDE(CustomEventStatDEType.ClickSkipCutScenes);
    }
}
