// Stand-in for NGUI's UIToggle: a check box or radio button. value is on or off; toggles of the same group (not 0)
// are radio buttons: turning one on turns the others off, and a grouped one cannot be turned off by itself.
// onChange runs on every change (UIToggle.current is the toggle), including when the toggle starts with
// startsActive. A click toggles it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// Enabled toggles, searched for the others of a group.
	public static List<UIToggle> list = new List<UIToggle>();

	// The toggle whose onChange list is running.
	public static UIToggle current;

	public int group = 0;
	public bool startsActive = false;
	public bool optionCanBeNone = false;

	[System.NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

	[System.NonSerialized] bool mIsActive = true;
	[System.NonSerialized] bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value, true);
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive, true);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	public void Set(bool state, bool notify)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state) return;

		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
				if (other != null && other != this && other.group == group) other.Set(false, true);
		}
		mIsActive = state;

		if (notify && current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}
