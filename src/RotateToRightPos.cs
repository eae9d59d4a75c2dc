/*
 * Each Play turns the object about local z by EachRotateAngle until it is within 1 degree of
 * TargetRotateAngle, then snaps it there and broadcasts a check for its group. With steps of 30
 * from 0, the object reaches 180 on the sixth Play, and the seventh snaps it and broadcasts.
 */
using UnityEngine;

public class RotateToRightPos : MonoBehaviour {

	public int RotateGroupID = 1;
	public float EachRotateAngle = 30;
	public float TargetRotateAngle = 180;

	public void Play() {
		if(transform.localEulerAngles.z >= TargetRotateAngle - 1) {
			transform.localRotation = Quaternion.Euler(
				transform.localEulerAngles.x,
				transform.localEulerAngles.y,
				TargetRotateAngle);
			Messenger.Broadcast<int>(SystemEventType.EN_ROTATE_TO_RIGHT_POS_CHECK, RotateGroupID);
		} else {
			transform.Rotate(new Vector3(0,0,1), EachRotateAngle, Space.Self);
		}
	}

	public bool Check() {
		if(transform.localEulerAngles.z >= TargetRotateAngle - 1) {
			return true;
		} else {
			return false;
		}
	}
}
