// The part of the Unity player that the game's opening scene holds: the objects its code finds by name or tag.
// The host program and the tests build the scene through this one class.
using System.IO;
using UnityEngine;

public static class GameScene
{
	// The repository's Assets folder (Application.dataPath), found from the running program's folder.
	public static string FindAssets()
	{
		DirectoryInfo dir = new DirectoryInfo(System.AppContext.BaseDirectory);
		while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "Assets", "Resources")))
			dir = dir.Parent;
		return dir == null ? null : Path.Combine(dir.FullName, "Assets");
	}

	public static GameMain Build(string persistentDataPath, LanguageType language)
	{
		EngineHost.Init(FindAssets(), persistentDataPath);

		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = new GameObject("UI_Camera");
		uiCamera.transform.parent = uiRoot.transform;
		uiCamera.tag = "UICamera";
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();

		// The scene's objects are built inactive and switched on once their fields are set, as a scene loads.
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.SetActive(false);
		mainCamera.tag = "MainCamera";
		CameraManager cameraManager = mainCamera.AddComponent<CameraManager>();
		cameraManager.SceneCamera = mainCamera.AddComponent<Camera>();
		cameraManager.UICamera = uiCamera.GetComponent<Camera>();
		mainCamera.SetActive(true);

		new GameObject("GameRoot");
		GameObject lineTool = new GameObject("LineTool");
		lineTool.AddComponent<LineRenderer>();

		GameObject allScene = new GameObject("AllScene");
		allScene.AddComponent<SDKController>();
		GameObject input = new GameObject("InputManager");
		input.AddComponent<InputManager>();

		GameObject main = new GameObject("GameMain");
		GameMain gameMain = main.AddComponent<GameMain>();
		gameMain.UIRoot_ = uiRoot.transform;
		gameMain.languageType = language;
		return gameMain;
	}

	// The active object of that name (or ending in that path, "Panel/Button"), windows under "UI Root" first.
	public static GameObject FindActive(string name)
	{
		GameObject found = null;
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
		{
			if (!t.gameObject.activeInHierarchy || !(t.name == name || PathOf(t).EndsWith("/" + name)))
				continue;
			if (found == null || (IsUnderUIRoot(t) && !IsUnderUIRoot(found.transform)))
				found = t.gameObject;
		}
		return found;
	}

	static bool IsUnderUIRoot(Transform t)
	{
		return t.root.name == "UI Root";
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// The active windows (the objects with a UIPanel directly under "UI Root") with their labels, sprites and buttons.
	public static string Dump()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		GameObject uiRoot = GameObject.Find("UI Root");
		if (uiRoot == null)
			return "no UI Root\n";
		for (int i = 0; i < uiRoot.transform.childCount; i++)
		{
			Transform window = uiRoot.transform.GetChild(i);
			if (window.gameObject.activeInHierarchy && window.GetComponent<UIPanel>() != null)
			{
				sb.Append("window ").Append(window.name).Append('\n');
				DumpChildren(window, 1, sb);
			}
		}
		return sb.ToString();
	}

	static void DumpChildren(Transform parent, int depth, System.Text.StringBuilder sb)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			if (!t.gameObject.activeSelf)
				continue;
			string line = "";
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				line += " label=\"" + label.text.Replace("\n", "\\n") + "\"";
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
				line += " sprite=" + sprite.spriteName;
			UIButton button = t.GetComponent<UIButton>();
			if (button != null)
				line += button.isEnabled ? " [button]" : " [button disabled]";
			UIToggle toggle = t.GetComponent<UIToggle>();
			if (toggle != null)
				line += toggle.value ? " [toggle on]" : " [toggle off]";
			if (line.Length > 0)
				sb.Append(new string(' ', depth * 2)).Append(t.name).Append(line).Append('\n');
			DumpChildren(t, depth + 1, sb);
		}
	}
}
