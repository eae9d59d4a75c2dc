// Stand-in for NGUI's UIPanel: the draw group of the widgets below it, with a depth (drawing order between panels),
// an alpha that multiplies its widgets' alpha, and the renderer sorting order.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] int mDepth = 0;
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mSortingOrder = 0;

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}
}
