// Stand-in for NGUI's UITable: lays its children out in a table of `columns` columns (0: one row), each column as
// wide and each row as high as its largest child (the size of the child's widget), with `padding` around cells,
// rows going down. Reposition() does it now; repositionNow = true on the next Update; once at Start.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public bool sorted = false;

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

	static Vector2 SizeOf(Transform t)
	{
		UIWidget w = t.GetComponent<UIWidget>();
		if (w != null) return w.localSize;
		Vector2 size = Vector2.zero;
		foreach (UIWidget child in t.GetComponentsInChildren<UIWidget>())
		{
			Vector2 s = child.localSize;
			if (s.x > size.x) size.x = s.x;
			if (s.y > size.y) size.y = s.y;
		}
		return size;
	}

	public void Reposition()
	{
		mReposition = false;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf) continue;
			children.Add(child);
		}
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
		int rows = (children.Count + cols - 1) / cols;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[Mathf.Max(rows, 1)];
		Vector2[] sizes = new Vector2[children.Count];
		for (int i = 0; i < children.Count; ++i)
		{
			sizes[i] = SizeOf(children[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], sizes[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], sizes[i].y);
		}

		// Each child sits in the middle of its cell; the table grows right and down from its origin.
		for (int i = 0; i < children.Count; ++i)
		{
			int c = i % cols, r = i / cols;
			float x = padding.x, y = padding.y;
			for (int k = 0; k < c; ++k) x += colWidth[k] + padding.x * 2f;
			for (int k = 0; k < r; ++k) y += rowHeight[k] + padding.y * 2f;
			float z = children[i].localPosition.z;
			children[i].localPosition = new Vector3(x + colWidth[c] * 0.5f, -(y + rowHeight[r] * 0.5f), z);
		}
		if (onReposition != null) onReposition();
	}
}
