/*
 * When a check is broadcast for its group id, the object deactivates itself once every listed
 * RotateToRightPos reports being in position. An empty list counts as solved.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotateToRightPosGroup : MonoBehaviour {

	public int RotateGroupID = 1;
	public List<RotateToRightPos> RotateToRightPosList = new List<RotateToRightPos>();

	void OnEnable() {
		Messenger.AddListener<int>(Check, SystemEventType.EN_ROTATE_TO_RIGHT_POS_CHECK);
	}
	
	void OnDisable() {
		Messenger.RemoveListener<int>(Check, SystemEventType.EN_ROTATE_TO_RIGHT_POS_CHECK);
	}

	private void Check(int nRotateGroupID) {
		if(nRotateGroupID != RotateGroupID) {
			return;
		}
		bool bResult = true;

		for(int i = 0; i < RotateToRightPosList.Count; i++) {
			bResult &= RotateToRightPosList[i].Check();
		}

		if(bResult) {
			Win();
		}
	}

	private void Win() {
		this.gameObject.SetActive(false);
	}
}
