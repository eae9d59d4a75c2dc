// Stand-in for NGUI's UIGrid: lays its children out in cells of cellWidth x cellHeight, maxPerLine to a line
// (0: one line), left to right and top to bottom (Horizontal) or top to bottom then left to right (Vertical).
// Reposition() does it now; repositionNow = true does it on the next Update; it is done once at Start.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;

	[System.NonSerialized] public OnReposition onReposition;

	bool mReposition;

	public bool repositionNow
	{
		get { return mReposition; }
		set { mReposition = value; }
	}

	void Start() { Reposition(); }

	void Update()
	{
		if (mReposition) Reposition();
	}

	// The children laid out, in order.
	public List<Transform> GetChildList()
	{
		List<Transform> children = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf) continue;
			children.Add(child);
		}
		if (sorting == Sorting.Alphabetic) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return children;
	}

	public void Reposition()
	{
		mReposition = false;
		int x = 0, y = 0;
		foreach (Transform child in GetChildList())
		{
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (onReposition != null) onReposition();
	}
}
