/*
 * Opens the story animation panel for the configured Type.
 */
using UnityEngine;

public class ShowStoryAnim : MonoBehaviour {

	public StoryAnimType Type;

	public void Play() {
		ISingleton<StoryAnimPanelMgr>.Instance().ShowStoryAnimPanel(Type);
	}

}
