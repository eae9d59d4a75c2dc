/*
 * Turns hero contact with this object's 2D trigger, or one chosen messenger event, into an
 * EN_SEND_EVENT broadcast that carries eventSendType and eventExecutorID. The trigger-based kinds
 * (SwitchSingle, SwitchBounce, SwitchOnce) send a TriggerParam holding the switch state and the
 * hero object. The listener-based kinds send null. Listeners, including the loading-complete one,
 * are added on enable and removed on disable. Awake turns the collider off until the
 * loading-complete message arrives, so no hero contact is reported before loading finishes.
 */
using UnityEngine;
using System;

public class EventReceiver : MonoBehaviour
{
	/// <summary>
	/// Chooses both which trigger branch reacts and which messenger event AddListener subscribes
	/// to; values outside the handled set still get the loading-complete listener.
	/// </summary>
	public EventReceiveType eventReceiverType;
	public EventSendType eventSendType;
	public int eventExecutorID;

	/// <summary>
	/// Current on/off state; SwitchSingle flips it on each hero entry, while SwitchBounce sets it
	/// on enter and clears it on exit.
	/// </summary>
	private bool _bSwitch;			// 开关
	/// <summary>
	/// Nothing ever clears this flag, so a SwitchOnce receiver fires once for this component's
	/// lifetime, even across disable and enable.
	/// </summary>
	private bool _bSwitchOnce;		// 开关只触发一次
	/// <summary>
	/// Keeps AddListener and RemoveListener paired, so repeated calls neither register handlers
	/// twice nor remove handlers that were never added.
	/// </summary>
	private bool _bInitListener;	// 事件监听器添加

	private Collider2D _collider;

	// Use this for initialization
	void Awake()
	{
		_collider = GetComponent<Collider2D>();
		// 初始化的时候先将该collider关闭，当loading完毕后再将该collider打开
		if (_collider != null)
		{
			_collider.enabled = false;
		}
	}

	void OnEnable()
	{
		AddListener();
	}

	void OnDisable()
	{
		RemoveListener();
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag != "Hero")
			return;

		// SwitchSingle example: the first hero entry sends true, the second sends false, and the
		// third sends true again.
		if (eventReceiverType == EventReceiveType.SwitchSingle)
		{
			_bSwitch = !_bSwitch;
			SendEvent(new TriggerParam(_bSwitch, collision.gameObject));
		}
		else if (eventReceiverType == EventReceiveType.SwitchBounce)
		{
			_bSwitch = true;
			SendEvent(new TriggerParam(_bSwitch, collision.gameObject));
		}
		else if (eventReceiverType == EventReceiveType.SwitchOnce)
		{
			if (!_bSwitchOnce)
			{
				_bSwitchOnce = true;
				SendEvent(new TriggerParam(true, collision.gameObject));
			}
		}
	}

	void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.tag != "Hero")
			return;

		// Only SwitchBounce reacts to exit, sending false so the release is reported.
		if (eventReceiverType == EventReceiveType.SwitchBounce)
		{
			_bSwitch = false;
			SendEvent(new TriggerParam(_bSwitch, collision.gameObject));
		}
	}

	void AddListener()
	{
		if (_bInitListener)
			return;

		_bInitListener = true;

		if (eventReceiverType == EventReceiveType.KillBoss)
		{
            Messenger.AddListener(OnBossDeath, SystemEventType.EN_ON_BOSS_DEATH);
		}
		else if (eventReceiverType == EventReceiveType.BossEnable)
		{
            Messenger.AddListener(OnBossEnable, SystemEventType.EN_ON_BOSS_ENABLE);
		}
		else if (eventReceiverType == EventReceiveType.MoveFixDistanceCheck)
		{
            Messenger.AddListener(OnMoveDistanceCheck, SystemEventType.EN_MOVEFIXDISTANCE_CHECK);
		}
		else if (eventReceiverType == EventReceiveType.HeroJump)
		{
            Messenger.AddListener(OnHeroJump, SystemEventType.EN_HERO_JUMP);
		}
        else if (eventReceiverType == EventReceiveType.CustomCameraZoomFinish)
        {
            Messenger.AddListener(OnCustomCameraZoomFinish, SystemEventType.EN_CUSTOM_CAMERA_ZOOM_FINISH);
        }
        else if (eventReceiverType == EventReceiveType.StoryAnimFinish)
        {
            Messenger.AddListener(OnStoryAnimFinish, UIEventType.EN_UI_STORYANIM_FINISH);
        }

        // 增加loading完成的监听消息
        Messenger.AddListener(OnLoadingComplete, SystemEventType.EN_ON_LOADING_COMPLETE);
	}
	
	/// <summary>
	/// Picks the handler to remove from the current eventReceiverType, so that value must match the
	/// one in use when AddListener ran.
	/// </summary>
	void RemoveListener()
	{
		if (!_bInitListener)
			return;

		_bInitListener = false;

		if (eventReceiverType == EventReceiveType.KillBoss)
		{
            Messenger.RemoveListener(OnBossDeath, SystemEventType.EN_ON_BOSS_DEATH);
		}
		else if (eventReceiverType == EventReceiveType.BossEnable)
		{
            Messenger.RemoveListener(OnBossEnable, SystemEventType.EN_ON_BOSS_ENABLE);
		}
		else if (eventReceiverType == EventReceiveType.MoveFixDistanceCheck)
		{
            Messenger.RemoveListener(OnMoveDistanceCheck, SystemEventType.EN_MOVEFIXDISTANCE_CHECK);
		}
		else if (eventReceiverType == EventReceiveType.HeroJump)
		{
            Messenger.RemoveListener(OnHeroJump, SystemEventType.EN_HERO_JUMP);
		}
        else if (eventReceiverType == EventReceiveType.CustomCameraZoomFinish)
        {
            Messenger.RemoveListener(OnCustomCameraZoomFinish, SystemEventType.EN_CUSTOM_CAMERA_ZOOM_FINISH);
        }
        else if (eventReceiverType == EventReceiveType.StoryAnimFinish)
        {
            Messenger.RemoveListener(OnStoryAnimFinish, UIEventType.EN_UI_STORYANIM_FINISH);
        }

        // 删除loading完成的监听消息
        Messenger.RemoveListener(OnLoadingComplete, SystemEventType.EN_ON_LOADING_COMPLETE);
	}

    /// <summary>
    /// Each handler re-checks the type and forwards only while eventReceiverType still matches its
    /// event.
    /// </summary>
    void OnBossDeath()
    {
        if (eventReceiverType == EventReceiveType.KillBoss)
        {
            SendEvent(null);
        }
    }

	void OnBossEnable()
	{
		if (eventReceiverType == EventReceiveType.BossEnable)
		{
			SendEvent(null);
		}
    }

    void OnMoveDistanceCheck()
    {
        if (eventReceiverType == EventReceiveType.MoveFixDistanceCheck)
        {
            SendEvent(null);
        }
    }

	void OnHeroJump()
	{
		if (eventReceiverType == EventReceiveType.HeroJump)
		{
			SendEvent(null);
		}
	}

    void OnCustomCameraZoomFinish()
    {
        if (eventReceiverType == EventReceiveType.CustomCameraZoomFinish)
        {
            SendEvent(null);
        }
    }

    void OnStoryAnimFinish()
    {
        if (eventReceiverType == EventReceiveType.StoryAnimFinish)
        {
            SendEvent(null);
        }
    }

	/// <summary>
	/// Every path ends here; o is a boxed TriggerParam for trigger kinds and null for message
	/// kinds.
	/// </summary>
	void SendEvent(System.Object o)
	{
		Messenger.Broadcast<EventSendType, int, System.Object>(SystemEventType.EN_SEND_EVENT, eventSendType, eventExecutorID, o);
	}

    // loading完成后的回调函数
    void OnLoadingComplete()
    {
        // Without a Collider2D this receiver can react only through messages.
        if (_collider != null)
        {
            _collider.enabled = true;
        }
    }
}

/// <summary>
/// Payload for trigger kinds: the switch state after the change and the hero GameObject that caused
/// it.
/// </summary>
public struct TriggerParam
{
	public bool bSwitch;
	public GameObject goCollision;

	public TriggerParam(bool bSwitch, GameObject goCollision)
	{
		this.bSwitch = bSwitch;
		this.goCollision = goCollision;
	}
}
