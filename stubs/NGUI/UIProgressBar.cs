// Stand-in for NGUI's UIProgressBar: a value from 0 to 1; onChange runs when it changes (UIProgressBar.current is
// the bar), and once when the bar starts, as NGUI's does. UISlider and UIScrollBar derive from it.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	// The bar whose onChange list is running.
	public static UIProgressBar current;

	[SerializeField] protected float mValue = 1f;

	[System.NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

	void Start()
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = null; }
	}

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (current == null)
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}
}
