// The part of the Unity player that the game's opening scene holds: the objects its code finds by name or tag.
// The host program and the tests build the scene through this one class.
using System;
using System.Collections.Generic;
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

	// The store channels SDKController pays through; a scene has at least one on.
	static readonly string[] StoreChannels = { "Lenovo", "MiGu", "HuaWei", "YiJie", "SDK" };

	// channel: the SDKController flags a channel build's scene sets ("HuaWei", "SDK,KTPlay"): the named ones on, the
	// other store channels off; null keeps the code's defaults. age: the generic SDK's sign-in answer (with SDK on);
	// null sends none. screen: the screen's size in pixels, "WxH"; null keeps 1280x720.
	public static GameMain Build(string persistentDataPath, LanguageType language, string channel = null, int? age = null, string screen = null)
	{
		string[] channels = channel == null ? null : channel.Split(',');
		if (channels != null)
		{
			foreach (string name in channels)
				if (Array.IndexOf(StoreChannels, name) < 0 && name != "KTPlay")
					throw new ArgumentException("unknown channel " + name + " (Lenovo, MiGu, HuaWei, YiJie, SDK, KTPlay)");
			if (!Array.Exists(channels, name => name != "KTPlay"))
				throw new ArgumentException("--channel needs a store channel (Lenovo, MiGu, HuaWei, YiJie or SDK)");
		}
		string[] size = (screen ?? "1280x720").Split('x');
		Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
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
		allScene.SetActive(false);
		SDKController sdk = allScene.AddComponent<SDKController>();
		sdk.goKTPlay = new GameObject("KTPlay");
		sdk.goKTPlay.SetActive(false);
		if (channels != null)
		{
			sdk.bEnableLenovoSDK = Array.IndexOf(channels, "Lenovo") >= 0;
			sdk.bEnableMiGuSDK = Array.IndexOf(channels, "MiGu") >= 0;
			sdk.bEnableHuaWeiSDK = Array.IndexOf(channels, "HuaWei") >= 0;
			sdk.bEnableYiJieSDK = Array.IndexOf(channels, "YiJie") >= 0;
			sdk.bEnableSDK = Array.IndexOf(channels, "SDK") >= 0;
			sdk.bEnableKTPlay |= Array.IndexOf(channels, "KTPlay") >= 0;
		}
		allScene.SetActive(true);
		// The Java store that answers a pay request: the first channel the game's pay code tries (YiJie pays natively).
		AndroidJavaObject.PayChannel = sdk.bEnableLenovoSDK ? "Lenovo" : sdk.bEnableMiGuSDK ? "MiGu" : sdk.bEnableHuaWeiSDK ? "HuaWei" : "SDK";
		GameObject input = new GameObject("InputManager");
		input.AddComponent<InputManager>();

		GameObject main = new GameObject("GameMain");
		GameMain gameMain = main.AddComponent<GameMain>();
		gameMain.UIRoot_ = uiRoot.transform;
		gameMain.languageType = language;
		if (age != null && sdk.bEnableSDK)
			AndroidJavaObject.SignIn(age.Value);
		return gameMain;
	}

	// The active object of that name (or ending in that path, "Panel/Button"); "name#N" is the N-th of them. Windows
	// under "UI Root" come first, then the other objects, each in hierarchy order.
	public static GameObject FindActive(string name)
	{
		int n = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth))
		{
			n = nth;
			name = name.Substring(0, hash);
		}
		List<Transform> found = new List<Transform>();
		GameObject uiRoot = GameObject.Find("UI Root");
		if (uiRoot != null)
			Collect(uiRoot.transform, name, found);
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.parent == null && t.gameObject != uiRoot)
				Collect(t, name, found);
		return n >= 1 && n <= found.Count ? found[n - 1].gameObject : null;
	}

	static void Collect(Transform t, string name, List<Transform> found)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		if (t.name == name || PathOf(t).EndsWith("/" + name))
			found.Add(t);
		for (int i = 0; i < t.childCount; i++)
			Collect(t.GetChild(i), name, found);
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
