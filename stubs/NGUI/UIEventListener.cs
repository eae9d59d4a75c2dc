// Stand-in for NGUI's UIEventListener: a component that turns the UICamera messages an object receives
// (OnClick, OnPress, OnDragStart, OnDragEnd) into delegates, added with UIEventListener.Get(go).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	[System.NonSerialized] public VoidDelegate onClick;
	[System.NonSerialized] public BoolDelegate onPress;
	[System.NonSerialized] public VoidDelegate onDragStart;
	[System.NonSerialized] public VoidDelegate onDragEnd;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
	void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

	// The object's listener, added if it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
