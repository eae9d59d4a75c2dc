/*
 * Routes EN_SEND_EVENT messages to the target object. Each executor ignores events whose id
 * differs from eventExecutorID. It then, by EventSendType, turns the target on or off, plays or
 * pauses the target's tweens, or calls Play on a matching component found on the target. The
 * payload o is null, a boxed bool or a TriggerParam, depending on the type. When the expected
 * component is absent, the event has no effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventExecutor: MonoBehaviour {

	public int eventExecutorID = 0;
	public GameObject target;

	void OnEnable() {
		AddListener();
	}

	void OnDisable() {
		RemoveListener();
	}

	/// <summary>
	/// Guards against adding the listener twice and against removing it when it was never added.
	/// </summary>
	private bool _bInitListener = false;

	private void AddListener() {
		if(true == _bInitListener) {
			return;
		}
		_bInitListener = true;
		Messenger.AddListener<EventSendType, int,object>(ReceiveEvent, SystemEventType.EN_SEND_EVENT);
	}

	private void RemoveListener() {
		if(false == _bInitListener) {
			return;
		}
		_bInitListener = false;
		Messenger.RemoveListener<EventSendType, int,object>(ReceiveEvent, SystemEventType.EN_SEND_EVENT);
	}


	private void ReceiveEvent(EventSendType eventSendType, int eventExecutorID, object o) {
		if(this.eventExecutorID != eventExecutorID) {
			return;
		}
		// A null target drops every event, including HideTextTips, which does not use the target.
		if(target == null) {
			return;
		}
		switch(eventSendType)
		{
		case EventSendType.Show:
			{
				target.SetActive(true);
				//主要用于位移物，或者按钮等自带显示的性质
				break;
			}
		case EventSendType.Hide:
			{
				target.SetActive(false);
				break;
			}
		case EventSendType.Tween:
			{
				bool bSwitch = false;
				if(o != null) {
					// The payload may be a TriggerParam or a boxed bool, and null leaves the
					// tweens paused; any other payload type throws when it is unboxed.
					bSwitch = (o is TriggerParam) ? ((TriggerParam)o).bSwitch : (bool)o;
				}
				// Searches the target and its descendants, so every path tween and animation tween
				// beneath it is switched together.
				DG.Tweening.DOTweenPath[] doTweenPathList = target.transform.GetComponentsInChildren<DG.Tweening.DOTweenPath>();
				DG.Tweening.DOTweenAnimation[] doTweenAniList = target.transform.GetComponentsInChildren<DG.Tweening.DOTweenAnimation>();
                foreach (DG.Tweening.DOTweenPath doTweenPath in doTweenPathList)
                {
					if(bSwitch) {
						doTweenPath.DOPlay();
					} else {
						doTweenPath.DOPause();
					}
                }
				foreach (DG.Tweening.DOTweenAnimation doTweenAni in doTweenAniList)
                {
					if(bSwitch) {
						doTweenAni.DOPlay();
					} else {
						doTweenAni.DOPause();
					}
                }
				break;
			}
		case EventSendType.MoveDownFixDistance:
			{
				// With a null payload, bSwitch stays false and nothing moves. Otherwise the
				// payload's colliding object is bound to the mover before Play(0); a payload that
				// is not a TriggerParam throws on the cast.
				bool bSwitch = false;
				List<GameObject> bindingList = new List<GameObject>();
				if(o != null) {
					TriggerParam triggerdata = (TriggerParam)o;
					bSwitch = triggerdata.bSwitch;
					bindingList.Add(triggerdata.goCollision);
				}
				if(bSwitch) {
					MoveFixDistance moveFixDistance = target.transform.GetComponent<MoveFixDistance>();
					if(moveFixDistance != null) {
						moveFixDistance.SetMoveBinding(bindingList);
						moveFixDistance.Play(0);
					}
				}
				break;
			}
		case EventSendType.MoveUpFixDistance:
			{
				bool bSwitch = false;
				List<GameObject> bindingList = new List<GameObject>();
				if(o != null) {
					TriggerParam triggerdata = (TriggerParam)o;
					bSwitch = triggerdata.bSwitch;
					bindingList.Add(triggerdata.goCollision);
				}
				if(bSwitch) {
					MoveFixDistance moveFixDistance = target.transform.GetComponent<MoveFixDistance>();
					if(moveFixDistance != null) {
						moveFixDistance.SetMoveBinding(bindingList);
						// The same as the downward case, except that Play receives 1.
						moveFixDistance.Play(1);
					}
				}
				break;
			}
		case EventSendType.MoveFixDistanceCheck:
			{
				MoveFixDistanceCheck moveFixDistanceCheck = target.transform.GetComponent<MoveFixDistanceCheck>();
				if(moveFixDistanceCheck != null) {
					moveFixDistanceCheck.Play();
				}
				break;
			}
		case EventSendType.ColorfulSwitch:
			{
				ColorfulSwitchGroup colorfulSwitchGroup = target.transform.GetComponent<ColorfulSwitchGroup>();
				if(colorfulSwitchGroup != null) {
					colorfulSwitchGroup.Play();
				}
				break;
			}
		case EventSendType.HitBalloon:
			{
				HitBalloonGroup hitBalloonGroup = target.transform.GetComponent<HitBalloonGroup>();
				if(hitBalloonGroup != null) {
					hitBalloonGroup.Play();
				}
				break;
			}
		case EventSendType.RotateToRightPos:
			{
				RotateToRightPos rotateToRightPos = target.transform.GetComponent<RotateToRightPos>();
				if(rotateToRightPos != null) {
					rotateToRightPos.Play();
				}
				break;
			}
		case EventSendType.ShowOrHide:
			{
				// A null payload calls Play(false).
				bool bSwitch = false;
				if(o != null) {
					TriggerParam triggerdata = (TriggerParam)o;
					bSwitch = triggerdata.bSwitch;
				}
				ShowOrHide showOrHide = target.transform.GetComponent<ShowOrHide>();
				if(showOrHide != null) {
					showOrHide.Play(bSwitch);
				}
				break;
			}
		case EventSendType.CameraZoom:
			{
				CameraZoom cameraZoom = target.transform.GetComponent<CameraZoom>();
				if(cameraZoom != null) {
					cameraZoom.Play();
				}
				break;
			}
		case EventSendType.ShowOrHideBattleUIBtn:
			{
				ShowOrHideBattleUIBtn showOrHideBattleUIBtn = target.transform.GetComponent<ShowOrHideBattleUIBtn>();
				if(showOrHideBattleUIBtn != null) {
					showOrHideBattleUIBtn.Play();
				}
				break;
			}
		case EventSendType.ShowTextTips:
			{
				ShowTextTips showTextTips = target.transform.GetComponent<ShowTextTips>();
				if(showTextTips != null) {
					showTextTips.Play();
				}
				break;
			}
		case EventSendType.HideTextTips:
			{
				// Hides the tips through the panel manager directly and does not touch the target.
				ISingleton<TextTipsPanelMgr>.Instance().HideTips();
				break;
			}
		case EventSendType.ShowStoryAnim:
			{
				ShowStoryAnim showStoryAnim = target.transform.GetComponent<ShowStoryAnim>();
				if(showStoryAnim != null) {
					showStoryAnim.Play();
				}
				break;
			}
		default:
			break;
		}
	}

}
