// Starts the game as the host does (GameScene.Build, then frames) with a fresh save folder and fresh static game
// state, and plays it as a player would: clicks, keys, waits.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public static class TestGame
{
	public static UserInfoMgr User { get { return ISingleton<UserInfoMgr>.Instance(); } }
	public static GameDataManager Data { get { return ISingleton<GameDataManager>.Instance(); } }
	public static HeroObject Hero { get { return ISingleton<GameDataManager>.Instance().Hero; } }

	public static string NewSaveFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A new run of the program: what one process start gives, the static singletons and listeners included.
	public static void ResetStatics()
	{
		// The last run's objects go first: their OnDestroy still reaches the old singletons.
		EngineHost.Init(GameScene.FindAssets(), NewSaveFolder());
		foreach (Type t in typeof(GameMain).Assembly.GetTypes())
		{
			if (t.IsGenericTypeDefinition || t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null)
				continue;
			Type singleton;
			try { singleton = typeof(ISingleton<>).MakeGenericType(t); }
			catch (ArgumentException) { continue; }
			FieldInfo field = singleton.GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static);
			if (field.GetValue(null) != null)
				field.SetValue(null, null);
		}
		((IDictionary)typeof(Messenger).GetField("eventTable_", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	// Starts the game with the host's options (GameScene.Build) and runs it to its first screen.
	public static string Boot(LanguageType language = LanguageType.Chinese, string saveFolder = null, float seconds = 6f,
		string channel = null, int? age = null, string screen = null)
	{
		saveFolder = saveFolder ?? NewSaveFolder();
		ResetStatics();
		GameScene.Build(saveFolder, language, channel, age, screen);
		EngineHost.Run(seconds);
		return saveFolder;
	}

	// The title screen's book opened to the level map and the main menu.
	public static void OpenBook()
	{
		Click("btnStart");
		Wait(5f);
	}

	// The game started, the title screen's daily reward closed and the book opened.
	public static void OpenMenu()
	{
		Boot();
		Click("LoginRewardPanel(Clone)/btnClose");
		OpenBook();
	}

	// What winning the levels up to that one leaves in the save (one star each).
	public static void PassLevelsUpTo(int nLastLevelID)
	{
		for (int i = 1; i <= nLastLevelID; i++)
			User.SetLevelData(i, 1);
	}

	// The team the menu tutorial leaves (melee, ranged and spell hero): level 1-2 is Puss in Boots', 1-3 Little Red Cap's.
	public static readonly int[] Team = { 1001, 1002, 1003 };

	// The game started (with the team as the hero screen saves it, if given), then a level entered with the call its node
	// in the level list makes; the hero playing it.
	public static HeroObject EnterLevel(int chapter, int level, int[] team = null)
	{
		Boot();
		if (team != null)
			ISingleton<UserInfoMgr>.Instance().SetUsingHeroArray(team);
		ISingleton<GameControl>.Instance().LoadLevel(chapter, level);
		EngineHost.Run(2f);
		return ISingleton<GameDataManager>.Instance().Hero;
	}

	// The keys let go and the level ended as the pause panel's exit ends it.
	public static void LeaveLevel()
	{
		Input.SetKey(KeyCode.LeftArrow, false);
		Input.SetKey(KeyCode.RightArrow, false);
		ISingleton<GameControl>.Instance().EndGame();
	}

	// Walks right into the level's first tutorial popup (level 1-1 opens with one at x 100) and closes it with Continue.
	public static void PassTutorial()
	{
		Input.SetKey(KeyCode.RightArrow, true);
		bool shown = Until(() => GameScene.FindActive("NewbieGuidePanel(Clone)") != null, 2f);
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.True(shown, "no tutorial popup:\n" + Screen());
		Click("NewbieGuidePanel(Clone)/Widget/btnContinue");
	}

	// Holds Right as a player crosses a level until the condition holds (at most the given seconds); true if it did.
	// He hops the gap from its edge (x 240 to 300), every enemy and obstacle from there to x hopUntil and where a wall
	// holds him; a tutorial popup is closed with Continue and a story line read on with Next.
	public static bool RunRight(Func<bool> done, float seconds, float hopUntil = 0f)
	{
		HeroObject hero = ISingleton<GameDataManager>.Instance().Hero;
		float last = float.NaN;
		int stopped = 0;
		Input.SetKey(KeyCode.RightArrow, true);
		try
		{
			for (int i = 0; i < seconds * 30 && !done(); i++)
			{
				float x = hero.Obj.transform.position.x;
				stopped = x == last ? stopped + 1 : 0;
				if (GameScene.FindActive("NewbieGuidePanel(Clone)") != null)
					Click("NewbieGuidePanel(Clone)/Widget/btnContinue");
				else if (GameScene.FindActive("StoryUIPanel(Clone)") != null)
					Click("StoryUIPanel(Clone)/btnNext");
				else if (hero.Controller.State.IsGrounded && ((x > 240f && x < Mathf.Max(300f, hopUntil)) || stopped > 2))
					Key(KeyCode.Space);
				else
					EngineHost.Frame();
				last = x;
			}
		}
		finally
		{
			Input.SetKey(KeyCode.RightArrow, false);
		}
		return done();
	}

	// Runs frames until the condition holds (at most the given seconds); true if it did.
	public static bool Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++)
			EngineHost.Frame();
		return done();
	}

	public static void Click(string name)
	{
		GameObject go = GameScene.FindActive(name);
		Assert.True(go != null, "no active object " + name + " on screen:\n" + GameScene.Dump());
		Click(go);
	}

	public static void Click(GameObject go)
	{
		Assert.True(go.activeInHierarchy, go.name + " is not on screen:\n" + Screen());
		EngineHost.Frame(() => UICamera.Click(go));
	}

	// The shop's hero card with that name (the cards share one object name).
	public static ShopHeroItem ShopHero(string name)
	{
		foreach (ShopHeroItem item in UnityEngine.Object.FindObjectsOfType<ShopHeroItem>())
			if (item.gameObject.activeInHierarchy && item.labName.text == name)
				return item;
		throw new Exception("no shop card " + name + " on screen:\n" + Screen());
	}

	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		EngineHost.Frame();
		Input.SetKey(key, false);
		EngineHost.Frame();
	}

	public static void Wait(float seconds)
	{
		EngineHost.Run(seconds);
	}

	public static string Screen()
	{
		return GameScene.Dump();
	}

	public static string Label(string path)
	{
		return GameScene.FindActive(path).GetComponent<UILabel>().text;
	}

	public static bool ResultShown()
	{
		return GameScene.FindActive("ResultPanel(Clone)") != null;
	}

	// Plays with the log (the error stream, where Debug writes) caught; gives what was logged meanwhile.
	public static string Log(Action play)
	{
		TextWriter stderr = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try { play(); }
		finally { Console.SetError(stderr); }
		return log.ToString();
	}
}
