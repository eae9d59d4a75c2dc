// Stand-in for NGUI's UIButton: runs its onClick list when clicked while enabled. isEnabled = false stands for
// NGUI switching the button's collider off, so UICamera sends no press or click to the object at all.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The button whose onClick list is running.
	public static UIButton current;

	[System.NonSerialized] public List<EventDelegate> onClick = new List<EventDelegate>();

	// The collider's state in NGUI (field "mColliderEnabled").
	[SerializeField] bool mColliderEnabled = true;

	public bool isEnabled
	{
		get { return enabled && mColliderEnabled; }
		set { mColliderEnabled = value; }
	}

	// UICamera hits the object only while this is on.
	internal bool acceptsInput { get { return mColliderEnabled; } }

	void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); }
			finally { current = null; }
		}
	}
}
