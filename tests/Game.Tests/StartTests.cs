// The start: GameMain builds GameInit, the loading panel loads the config tables one after another, then the sounds
// and the window views, and the title screen opens; the language chosen in the scene picks the strings and tables.
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheLoadingPanelThenTheTitleScreen()
	{
		TestGame.ResetStatics();
		GameScene.Build(TestGame.NewSaveFolder(), LanguageType.Chinese);
		TestGame.Wait(0.3f);
		Assert.Contains("window LoadingPanel", TestGame.Screen());

		TestGame.Wait(6f);
		string screen = TestGame.Screen();
		Assert.Contains("window MainScenePanel", screen);
		Assert.DoesNotContain("window LoadingPanel", screen);
		// The tables, the sounds and the views were all loaded on the way.
		Assert.NotEmpty(ISingleton<SelectLevelConfigMgr>.Instance().GetSelectLevelConfigByCID(1));
		Assert.NotNull(ISingleton<GameResourceManager>.Instance().GetAudioAssetBundleObj("music_mainscene"));
		Assert.NotNull(ISingleton<GameResourceManager>.Instance().GetUIAssetBundleObj("ShopPanel"));
		Assert.Contains("第1天", screen);
	}

	[Fact]
	public void EnglishGivesEnglishStringsAndTables()
	{
		TestGame.Boot(LanguageType.English);

		string screen = TestGame.Screen();
		Assert.Contains("window MainScenePanel", screen);
		Assert.Contains("Day 1", screen);
		Assert.Contains("labDay label=\"Daily reward\"", screen);
		Assert.DoesNotContain("第1天", screen);

		// The shop's prop tab names its props.
		TestGame.Click("LoginRewardPanel(Clone)/btnClose");
		TestGame.Click("btnStart");
		TestGame.Wait(3f);
		TestGame.Click("togShop");
		TestGame.Click("toggleProp");
		TestGame.Wait(0.5f);
		Assert.Contains("labTitle label=\"Magnet prop×1\"", TestGame.Screen());
	}

	// CameraManager fits the cameras to the screen: the 1136x640 reference keeps its sizes, a wider screen shrinks them.
	[Fact]
	public void TheScreenSizeSetsTheCameraSizes()
	{
		TestGame.Boot(screen: "1136x640", seconds: 0.1f);
		Assert.Equal(465f, Camera.main.orthographicSize, 3);
		Assert.Equal(320f, GameObject.Find("UI_Camera").GetComponent<Camera>().orthographicSize, 3);

		TestGame.Boot(screen: "2000x1000", seconds: 0.1f);
		Assert.Equal(465f * 1.77f / 2f, Camera.main.orthographicSize, 3);
		Assert.Equal(320f * 1.77f / 2f, GameObject.Find("UI_Camera").GetComponent<Camera>().orthographicSize, 3);
	}
}
