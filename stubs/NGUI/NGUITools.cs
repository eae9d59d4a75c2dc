// Stand-in for NGUI's NGUITools: the helper calls the game uses to build lists of items.
using UnityEngine;

public static class NGUITools
{
	// A copy of prefab under parent, at the parent's origin with no rotation and scale 1, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go == null) return null;
		go.name = prefab.name;
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Takes every child off t at once (so a list can be rebuilt in the same frame) and destroys it.
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.gameObject.SetActive(false);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}
}
