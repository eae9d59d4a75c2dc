// Stand-in for NGUI's UIViewport: makes a camera (sourceCamera) draw into a part of the screen; fullSize is the
// camera's orthographic size when that part is the whole screen. Kept only: nothing is drawn.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	[System.NonSerialized] public Camera sourceCamera;
	public float fullSize = 1f;
}
