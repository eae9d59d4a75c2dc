/*
 * Starts a custom camera zoom from CustomStartZoom to CustomEndZoom over ZoomTime seconds; it does
 * nothing if the game data has no camera controller.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {
	
	public float CustomStartZoom;
	public float CustomEndZoom;
	public float ZoomTime = 2.0f;

	public void Play()
	{
		CameraController cameraControl = ISingleton<GameDataManager>.Instance().CameraControl;
		if (cameraControl != null)
		{
			cameraControl.ZoomCustom(CustomStartZoom, CustomEndZoom, ZoomTime);
		}
	}
}
