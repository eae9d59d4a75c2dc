/*
 * Relays skill event posts and ends from the messenger to the BaseObject that raised them. It
 * subscribes while enabled and unsubscribes when disabled, so the listeners stay balanced; a null
 * owner is ignored.
 */
using UnityEngine;
using GALNELOR;

public class SkillEventHelper : MonoSingleton<SkillEventHelper>
{
	void OnEnable()
	{
		Messenger.AddListener<BaseObject, string, string[]>(OnEventPost, SystemEventType.EN_ON_EVENT_POST);
		Messenger.AddListener<BaseObject, string, string[]>(OnEventEnd, SystemEventType.EN_ON_EVENT_END);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener<BaseObject, string, string[]>(OnEventPost, SystemEventType.EN_ON_EVENT_POST);
		Messenger.RemoveListener<BaseObject, string, string[]>(OnEventEnd, SystemEventType.EN_ON_EVENT_END);
	}
	public void OnEventPost(BaseObject owner, string eventName, string[] context)
	{
		if (owner != null)
		{
			owner.OnEventPost(eventName, context);
		}
	}
	public void OnEventEnd(BaseObject owner, string eventName, string[] context)
	{
		if (owner != null)
		{
			owner.OnEventPostEnd(eventName, context);
		}
	}
}
