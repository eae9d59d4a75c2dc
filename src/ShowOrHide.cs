/*
 * On enable, StartShowList is shown and StartHideList is hidden. Play(true) inverts both lists,
 * and Play(false) puts them back to that starting state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowOrHide : MonoBehaviour {

	bool _bSwitch;
	public List<GameObject> StartShowList = new List<GameObject>();
	public List<GameObject> StartHideList = new List<GameObject>();

	void OnEnable() {
		for(int i = 0; i < StartShowList.Count; i++) {
			StartShowList[i].SetActive(true);
		}
		for(int j = 0; j < StartHideList.Count; j++) {
			StartHideList[j].SetActive(false);
		}
	}

	public void Play(bool bSwitch) {
		ChangeState(bSwitch);
	}
	
	private void ChangeState(bool bSwitch) {
		_bSwitch = bSwitch;
		for(int i = 0; i < StartShowList.Count; i++) {
			StartShowList[i].SetActive(!bSwitch);
		}
		for(int j = 0; j < StartHideList.Count; j++) {
			StartHideList[j].SetActive(bSwitch);
		}
	}
}
