// The host: does the Unity player's part for the game. It builds the opening scene (GameScene), runs frames and reads
// typed commands from standard input:
//   wait <seconds>      run frames for that much game time
//   click <object>      press and click an active object (by name or path end; name#N the N-th such), as NGUI's camera does
//   drag <object> <dx>  drag an active object sideways by dx pixels (a swipe)
//   key <KeyCode>       press a key for one frame (e.g. key Escape)
//   hold <KeyCode> <s>  hold a key for that many seconds (e.g. hold RightArrow 1)
//   dump                print the active windows with their labels, sprites and buttons
//   pause | resume      the application loses or gets back the focus (OnApplicationPause/Focus)
//   quit                OnApplicationQuit, then exit
// Options: --lang Chinese|English (GameMain.languageType), --save <folder> (persistentDataPath, default ./save),
// --channel <names> (the scene's SDKController channel flags, e.g. HuaWei or SDK,KTPlay), --age <years> (the generic
// SDK's sign-in answer), --screen <W>x<H> (the screen's size in pixels).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		LanguageType language = LanguageType.Chinese;
		string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
		string channel = null, screen = null;
		int? age = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--lang")
				language = (LanguageType)Enum.Parse(typeof(LanguageType), args[i + 1]);
			else if (args[i] == "--save")
				save = Path.GetFullPath(args[i + 1]);
			else if (args[i] == "--channel")
				channel = args[i + 1];
			else if (args[i] == "--age")
				age = int.Parse(args[i + 1]);
			else if (args[i] == "--screen")
				screen = args[i + 1];
		}
		Directory.CreateDirectory(save);
		try
		{
			GameScene.Build(save, language, channel, age, screen);
		}
		catch (ArgumentException e)
		{
			Console.Error.WriteLine(e.Message);
			return 2;
		}
		EngineHost.Frame();

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string arg = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
			case "wait":
				EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "click":
				GameObject go = GameScene.FindActive(arg);
				if (go == null)
					Console.WriteLine("no active object " + arg);
				else
					EngineHost.Frame(() => UICamera.Click(go));
				break;
			case "drag":
				int space = arg.LastIndexOf(' ');
				GameObject dragged = GameScene.FindActive(arg.Substring(0, space));
				if (dragged == null)
					Console.WriteLine("no active object " + arg.Substring(0, space));
				else
				{
					Vector2 delta = new Vector2(float.Parse(arg.Substring(space + 1), System.Globalization.CultureInfo.InvariantCulture), 0f);
					EngineHost.Frame(() => UICamera.Drag(dragged, delta));
				}
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg);
				Input.SetKey(key, true);
				EngineHost.Frame();
				Input.SetKey(key, false);
				EngineHost.Frame();
				break;
			case "hold":
				string[] parts = arg.Split(' ');
				KeyCode held = (KeyCode)Enum.Parse(typeof(KeyCode), parts[0]);
				Input.SetKey(held, true);
				EngineHost.Run(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
				Input.SetKey(held, false);
				EngineHost.Frame();
				break;
			case "dump":
				Console.Write(GameScene.Dump());
				break;
			case "pause":
				EngineHost.SendPause(true);
				EngineHost.SendFocus(false);
				break;
			case "resume":
				EngineHost.SendPause(false);
				EngineHost.SendFocus(true);
				break;
			case "quit":
				EngineHost.Quit();
				return 0;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
			}
		}
		EngineHost.Quit();
		return 0;
	}
}
