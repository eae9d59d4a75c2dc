/*
 * Opens and closes a door in response to messenger organ events keyed by DoorId, driving the
 * Animator bool "Open" and playing an effect. A Default door reacts to any event carrying its id.
 * A Many door records the key ids it receives and acts only once every id in MyKeyId has arrived.
 * When the relevant camera wait time is nonzero, the door first aims the camera at itself and
 * resets the hero's speed. The animation and effect then wait for OpenDoorAnimationEvent, which
 * also starts a coroutine that returns the camera to the hero. Separately, Update periodically
 * moves the collider's offset to follow ColliderFollowPoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GALNELOR;

public class DoorController : MonoBehaviour {

	private const int kEffectID = 7023;

	/// <summary>
	/// Frame counter that is reset to 0 only when ChangeColliderOffset reaches its end; after an
	/// early return the count stays at 10 or above, so the method is tried on every frame.
	/// </summary>
	private int UpdateNumber_ = 0;

	public int DoorId= 0;
	public enum DoorOnType {
		Default = 0,
		Many =1
	}
	public DoorOnType DoorType = DoorOnType.Default;
	public int[] MyKeyId;
	
	/// <summary>
	/// Open state shared by every path: the toggle flips it, while OpenTheDoor and CloseTheDoor
	/// check it first so that repeated events do nothing.
	/// </summary>
	private bool IsOpenTheDoor_ = false;
	public Animator AnimatorCom;
	[Header("FollowPoint")]
	[Space(10)]
	private Collider2D MyCollider_;
	public GameObject ColliderFollowPoint;
	public bool IsRotateAngle;
	
	// Use this for initialization
	void Start () {
		if (!AnimatorCom)
		{
			AnimatorCom = gameObject.GetComponentInChildren<Animator>();
		}

	}
	
	void OnEnable () {
		Messenger.AddListener<int, int>(OpenDoorEvent, SystemEventType.EN_ON_ORGAN);
		Messenger.AddListener<int, int>(OpenOrCloseDoorEvent, SystemEventType.EN_ON_OR_OFF_ORGAN);
		Messenger.AddListener<int, int>(CloseDoorEvent, SystemEventType.EN_OFF_ORGAN);

		Messenger.AddListener<Transform>(OpenDoorAnimationEvent, SystemEventType.EN_DOOR_PLAY_ANIMATION);
	}
	
	void OnDisable () {
		Messenger.RemoveListener<int, int>(OpenDoorEvent, SystemEventType.EN_ON_ORGAN);
		Messenger.RemoveListener<int, int>(OpenOrCloseDoorEvent, SystemEventType.EN_ON_OR_OFF_ORGAN);
		Messenger.RemoveListener<int, int>(CloseDoorEvent, SystemEventType.EN_OFF_ORGAN);

		Messenger.RemoveListener<Transform>(OpenDoorAnimationEvent, SystemEventType.EN_DOOR_PLAY_ANIMATION);
	}
	
	void Update () {
		UpdateNumber_ += 1;
		if (UpdateNumber_ >= 10)
		{
			ChangeColliderOffset();
		}
	}
	
	private Vector3 LastPointPos = Vector3.zero;
	private bool HasLastPointPos_ = false;
	void ChangeColliderOffset()
	{
		if (ColliderFollowPoint == null)
		{
			return;
		}
		if (MyCollider_ == null)
		{
			MyCollider_ = GetComponent<Collider2D>();
		}
		if (MyCollider_ == null)
		{
			return;
		}
		
		if (!HasLastPointPos_)
		{
			// The first run stores the follow point's position, so the first offset it produces is
			// zero.
			LastPointPos = ColliderFollowPoint.transform.position;
			HasLastPointPos_ = true;
		}
		
		Vector2 offset = ColliderFollowPoint.transform.position - LastPointPos;
		
		// Maps the follow point's movement onto the collider's local y according to the door's z
		// rotation, with a 10 degree tolerance: 0 uses +y, 180 uses -y, 90 uses +x, and any other
		// angle, such as 270, uses -x. The value is divided by localScale.y to give local units;
		// at 0 degrees with scale 2, a rise of 0.5 adds 0.25.
		if (Mathf.Abs(Mathf.DeltaAngle(base.transform.localEulerAngles.z, 0.0f)) < 10) 
		{
			MyCollider_.offset += new Vector2(0, offset.y / base.transform.localScale.y);
		}
		else if (Mathf.Abs(base.transform.localEulerAngles.z - 180.0f) < 10.0f) 
		{
			MyCollider_.offset += new Vector2(0, (-offset.y / base.transform.localScale.y));
		}
		else if (Mathf.Abs(base.transform.localEulerAngles.z - 90.0f) < 10.0f) 
		{
			MyCollider_.offset += new Vector2(0, offset.x / base.transform.localScale.y);
		}
		else 
		{
			MyCollider_.offset += new Vector2(0, (-offset.x / base.transform.localScale.y));
		}
		
		LastPointPos = ColliderFollowPoint.transform.position;
		
		UpdateNumber_ = 0;
	}

	public float CameraWaitTime = 2.0f;
	public float CloseCameraWaitTime = 0.0f;
	/// <summary>
	/// Key ids received so far by a Many door; the open, toggle and close handlers all share this
	/// list.
	/// </summary>
	protected List<int> _ActivitedKey = new List<int>();

	//开门开关
	public void OpenOrCloseDoorEvent(int doorId,int keyId) 
	{
		if (doorId != DoorId)
		{
			return;
		}
		
		if(DoorType == DoorOnType.Default)
		{
			OpenOrCloseTheDoor();
		}
		else if(DoorType == DoorOnType.Many)
		{
			// A Many door with an empty MyKeyId never reacts; a key that was already recorded is
			// not added again.
			if(MyKeyId.Length > 0)
			{	
				if(_ActivitedKey.Contains(keyId) == false)
				{
					_ActivitedKey.Add(keyId);
				}
				// Every configured key must be present, and extra keys do not block. With MyKeyId
				// {3,5}, key 3 alone returns here, key 5 then toggles the door, and because the
				// keys stay recorded, each later event toggles it again.
				for(int i = 0; i < MyKeyId.Length; i++)
				{
					if(_ActivitedKey.Contains(MyKeyId[i]) == false)
					{
						return;
					}
				}
				OpenOrCloseTheDoor();
			}
		}
	}

	private void OpenOrCloseTheDoor()
	{
		// The state is flipped first, so the branches below act on the new state.
		IsOpenTheDoor_ = !IsOpenTheDoor_;
		if(IsOpenTheDoor_ == false)
		{
			// With a nonzero wait, the Animator and effect are left alone here;
			// OpenDoorAnimationEvent applies them when an EN_DOOR_PLAY_ANIMATION event names this
			// transform.
			if (CloseCameraWaitTime != 0)
			{
				ISingleton<GameDataManager>.Instance().CameraControl.SetCameraPos(transform,false);
				ISingleton<GameDataManager>.Instance().Hero.Player.ResetSpeedHero();
			}
			else
			{
				EffectManager.Instance.PlayEffect(kEffectID,gameObject);
				if(AnimatorCom)
				{
					UtilityFunction.UpdateAnimatorBool(AnimatorCom, "Open", IsOpenTheDoor_);
				}
			}
		}
		else
		{
			// On this toggle path, opening with no wait sets only the animation and plays no
			// effect.
			if (CameraWaitTime != 0)
			{
				ISingleton<GameDataManager>.Instance().CameraControl.SetCameraPos(transform,false);
				ISingleton<GameDataManager>.Instance().Hero.Player.ResetSpeedHero();
			}
			else if(AnimatorCom)
			{
				UtilityFunction.UpdateAnimatorBool(AnimatorCom, "Open", IsOpenTheDoor_);
			}
		}
	}

	//开门
	public void OpenDoorEvent(int doorId, int keyId) 
	{
		if (doorId != DoorId) {
			return;
		}	
		if (DoorType == DoorOnType.Default) {
			OpenTheDoor();
		} else if (DoorType == DoorOnType.Many) {
			if (MyKeyId.Length > 0) {	
				if (_ActivitedKey.Contains (keyId) == false) {
					_ActivitedKey.Add (keyId);
				}
				for (int i = 0; i < MyKeyId.Length; i++) {
					if (_ActivitedKey.Contains (MyKeyId [i]) == false) {
						return;
					}
				}
				OpenTheDoor ();
			}
		}
	}

	//开门逻辑
	private void OpenTheDoor()
	{
		if(IsOpenTheDoor_)//主要用于开关概念
		{
			return;
		}
		IsOpenTheDoor_ = true;
		if (CameraWaitTime != 0)
		{
			ISingleton<GameDataManager>.Instance().CameraControl.SetCameraPos(transform,false);
			ISingleton<GameDataManager>.Instance().Hero.Player.ResetSpeedHero();
		}
		else
		{
			EffectManager.Instance.PlayEffect(kEffectID,gameObject);
			if(AnimatorCom)
			{
				UtilityFunction.UpdateAnimatorBool(AnimatorCom, "Open", IsOpenTheDoor_);
			}
		}
	}

	/// <summary>
	/// After the delay, the camera goes back to following the hero's transform.
	/// </summary>
	IEnumerator SetCameraFollow(float time)
	{
		yield return new WaitForSeconds(time);
		ISingleton<GameDataManager>.Instance().CameraControl.SetCameraPos(ISingleton<GameDataManager>.Instance().Hero.Obj.transform, true);
	}
	
	//关门
	public void CloseDoorEvent(int doorId,int keyId) 
	{
		if (doorId != DoorId)
		{
			return;
		}
		if(DoorType == DoorOnType.Default)
		{
			CloseTheDoor();
		}
		else if(DoorType == DoorOnType.Many)
		{
			if(MyKeyId.Length > 0) 
			{
				// The key is removed and CloseTheDoor is called at most once per call, because
				// Contains fails after the removal; a key that was never recorded does nothing.
				for(int i = 0 ;i < _ActivitedKey.Count; i++) 
				{
					if(_ActivitedKey.Contains(keyId) == true) 
					{
						_ActivitedKey.Remove(keyId);
						CloseTheDoor();
					}
				}
			}
		}
	}
	
	public void OpenDoorAnimationEvent(Transform tf)
	{
		if(tf != transform)
		{
			return;
		}
		// Opening returns the camera after CameraWaitTime. Closing uses CloseCameraWaitTime and
		// plays the effect here, because the deferred close path skipped it.
		if(IsOpenTheDoor_)
		{
			this.StartCoroutine(SetCameraFollow(CameraWaitTime));
		}else
		{
			this.StartCoroutine(SetCameraFollow(CloseCameraWaitTime));
			EffectManager.Instance.PlayEffect(kEffectID,gameObject);
		}

		if(AnimatorCom)
		{
			UtilityFunction.UpdateAnimatorBool(AnimatorCom, "Open", IsOpenTheDoor_);
		}
	}

	//关门逻辑
	private void CloseTheDoor()
	{
		if(IsOpenTheDoor_ == false)//主要用于开关概念
		{
			return;
		}
		IsOpenTheDoor_ = false;

		if (CloseCameraWaitTime != 0)
		{
			ISingleton<GameDataManager>.Instance().CameraControl.SetCameraPos(transform,false);
			ISingleton<GameDataManager>.Instance().Hero.Player.ResetSpeedHero();
		}
		else
		{
			EffectManager.Instance.PlayEffect(kEffectID,gameObject);
			if(AnimatorCom)
			{
				UtilityFunction.UpdateAnimatorBool(AnimatorCom, "Open", IsOpenTheDoor_);
			}
		}
	}
}
