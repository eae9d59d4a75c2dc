// Stand-in for NGUI's UICamera: the UI event source. Here the host does the touching: UICamera.Click(go) is the
// host's "click" (press, release, then click on the object, as NGUI's camera sends them when a touch goes down and
// up on a widget), UICamera.Press(go, bool) holds a touch down on an object and lets it go, UICamera.Drag(go, delta)
// swipes across it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// One touch (or the mouse) and the object under it.
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;	// object under the touch
		public GameObject pressed;	// object the touch went down on
	}

	// The touch being processed while a UI message is sent; null otherwise.
	public static MouseOrTouch currentTouch;
	// -1: the left mouse button (what a host click stands for); -100 when no touch is processed.
	public static int currentTouchID = -100;
	public static GameObject hoveredObject;

	static MouseOrTouch sHeld;

	// True while a touch is on a UI object (during a click, or while the host holds a press).
	public static bool isOverUI
	{
		get
		{
			MouseOrTouch t = currentTouch ?? sHeld;
			return t != null && t.current != null;
		}
	}

	// The object takes touches when it is active and no disabled UIButton has switched its collider off.
	static bool Hittable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UIButton button = go.GetComponent<UIButton>();
		return button == null || button.acceptsInput;
	}

	static void Notify(MouseOrTouch touch, GameObject go, string message, object arg)
	{
		if (go == null || !go.activeInHierarchy) return;
		MouseOrTouch before = currentTouch;
		currentTouch = touch;
		currentTouchID = -1;
		try
		{
			if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			currentTouch = before;
			if (before == null) currentTouchID = -100;
		}
	}

	// Press and release on the object, then click it.
	public static void Click(GameObject go)
	{
		if (!Hittable(go)) return;
		MouseOrTouch touch = new MouseOrTouch();
		touch.current = go;
		touch.pressed = go;
		hoveredObject = go;
		Notify(touch, go, "OnPress", true);
		Notify(touch, go, "OnPress", false);
		Notify(touch, go, "OnClick", null);
		hoveredObject = null;
	}

	// Swipes a touch across the object by delta (pixels): press, drag start, drag, drag end, release, as NGUI's camera
	// sends them for a swipe (no click); Input.mousePosition follows the touch from the screen's middle.
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (!Hittable(go)) return;
		MouseOrTouch touch = new MouseOrTouch();
		touch.current = go;
		touch.pressed = go;
		touch.pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Input.SetMouseButton(0, false, touch.pos);
		Notify(touch, go, "OnPress", true);
		Notify(touch, go, "OnDragStart", null);
		touch.pos += delta;
		Input.SetMouseButton(0, false, touch.pos);
		Notify(touch, go, "OnDrag", delta);
		Notify(touch, go, "OnDragEnd", null);
		Notify(touch, go, "OnPress", false);
	}

	// Holds a touch down on the object (true) or lets it go (false, without a click).
	public static void Press(GameObject go, bool isPressed)
	{
		if (isPressed)
		{
			if (!Hittable(go)) return;
			sHeld = new MouseOrTouch();
			sHeld.current = go;
			sHeld.pressed = go;
			hoveredObject = go;
			Notify(sHeld, go, "OnPress", true);
		}
		else if (sHeld != null)
		{
			MouseOrTouch touch = sHeld;
			sHeld = null;
			hoveredObject = null;
			Notify(touch, touch.pressed, "OnPress", false);
		}
	}
}
