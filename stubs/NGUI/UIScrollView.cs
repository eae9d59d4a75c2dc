// Stand-in for NGUI's UIScrollView: a panel whose content the player drags. The panel is the UIPanel on the same
// object. Nothing is clipped or drawn here, so moving the content to where the scroll bars say changes nothing the
// game or the host reads: UpdatePosition keeps the content where it is.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	[System.NonSerialized] UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public void UpdatePosition()
	{
	}
}
