// The title screen and the main-menu bar as a player uses them: opening the book, the music and sound toggles, the
// settings, about and gold-finger windows, the bar's numbers and red dots, and going back to the title (quitting with Escape is in GuideTests).
using UnityEngine;
using Xunit;
using static TestGame;

public class MainScreenTests
{
	[Fact]
	public void OpeningTheBookShowsTheLevelMapAndTheMainMenu()
	{
		TestGame.Boot();
		OpenBook();

		string screen = TestGame.Screen();
		Assert.Contains("window SelectLevelPanel", screen);
		Assert.Contains("window MainMenuPanel", screen);
		Assert.DoesNotContain("window MainScenePanel", screen);
		Assert.Contains("Level1 [button]", screen);
		Assert.Contains("Level2 [button disabled]", screen);
		Assert.Contains("labTitle label=\"第一章\"", screen);
	}

	[Fact]
	public void MusicAndSoundTogglesSwitchThemOffAndOn()
	{
		TestGame.Boot();

		TestGame.Click("togMusic");
		TestGame.Click("togEffect");
		Assert.Contains("togMusic [toggle on]", TestGame.Screen());
		Assert.False(ISingleton<SoundManager>.Instance().IsOpenBackground_);
		Assert.False(ISingleton<SoundManager>.Instance().IsOpenEffect_);
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("Effie"));

		TestGame.Click("togMusic");
		Assert.True(ISingleton<SoundManager>.Instance().IsOpenBackground_);
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
	}

	// No control opens the settings window (no code shows EN_UIWID_SETTING_PANEL): it is opened here through the
	// window manager, then used as a player would.
	[Fact]
	public void SettingsChangeTheVolumeAndResetTheSave()
	{
		TestGame.Boot();
		User.Diamond = 50;
		ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_SETTING_PANEL);
		TestGame.Wait(0.5f);
		Assert.Contains("labTitle label=\"游戏设置\"", TestGame.Screen());

		TestGame.Click("SettingPanel(Clone)/togMusic");
		Assert.False(ISingleton<SoundManager>.Instance().IsOpenBackground_);
		// Dragging the music slider sets the volume and turns the music back on.
		GameScene.FindActive("SettingPanel(Clone)/sliderMusic").GetComponent<UISlider>().value = 0.4f;
		Assert.True(ISingleton<SoundManager>.Instance().IsOpenBackground_);
		Assert.Contains("togMusic [toggle off]", TestGame.Screen());

		TestGame.Click("btnReset");
		Assert.Equal(0, User.Diamond);

		TestGame.Click("SettingPanel(Clone)/btnClose");
		TestGame.Wait(0.5f);
		Assert.DoesNotContain("window SettingPanel", TestGame.Screen());
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"), 3);
	}

	[Fact]
	public void AboutOpensAndCloses()
	{
		TestGame.Boot();

		TestGame.Click("btnAbout");
		TestGame.Wait(0.5f);
		Assert.Contains("window AboutPanel", TestGame.Screen());

		TestGame.Click("AboutPanel(Clone)/btnClose");
		TestGame.Wait(0.5f);
		Assert.DoesNotContain("window AboutPanel", TestGame.Screen());
	}

	[Fact]
	public void GoldFingerOpensAndCloses()
	{
		TestGame.Boot();

		TestGame.Click("btnGoldFinger");
		TestGame.Wait(0.5f);
		Assert.Contains("window GoldFingerPanel", TestGame.Screen());

		TestGame.Click("GoldFingerPanel(Clone)/btnClose");
		TestGame.Wait(0.5f);
		Assert.DoesNotContain("window GoldFingerPanel", TestGame.Screen());
	}

	[Fact]
	public void MainMenuBarShowsTheNumbersAndGoesBackToTheTitle()
	{
		TestGame.Boot();
		OpenBook();
		Assert.Contains("labPowerNum label=\"[b]10/10[-]\"", TestGame.Screen());

		User.Diamond = 35;
		Assert.Contains("labDiamondNum label=\"[b]35[-]\"", TestGame.Screen());

		TestGame.Click("btnBack");
		TestGame.Wait(4f);
		string screen = TestGame.Screen();
		Assert.Contains("window MainScenePanel", screen);
		Assert.Contains("btnStart [button]", screen);
		Assert.DoesNotContain("window SelectLevelPanel", screen);
		Assert.DoesNotContain("window MainMenuPanel", screen);
	}

	[Fact]
	public void SoundChoiceIsKeptForTheNextStart()
	{
		string save = TestGame.Boot();
		TestGame.Click("togMusic");
		EngineHost.Quit();

		TestGame.Boot(saveFolder: save);
		Assert.False(ISingleton<SoundManager>.Instance().IsOpenBackground_);
		Assert.Contains("togMusic [toggle on]", TestGame.Screen());
	}

	[Fact]
	public void AClaimableAchievementPutsARedDotOnTheMenu()
	{
		TestGame.Boot();
		OpenBook();
		Assert.DoesNotContain("goAchievementRedPoint", TestGame.Screen());

		// A second hero owned makes an achievement claimable.
		User.Diamond = 200;
		TestGame.Click("togShop");
		TestGame.Wait(1f);
		Click(ShopHero("糖果安妮").btnBuy.gameObject);

		Assert.Contains("goAchievementRedPoint sprite=common_red_point", TestGame.Screen());
		Assert.Equal("[false,true,false]", PlayerPrefs.GetString("NewTipsState"));

		// The achievements list it; claiming it clears the dot.
		TestGame.Click("togAchievement");
		TestGame.Wait(1f);
		Assert.Contains("labContent label=\"[b]拥有2个英雄[-]\"", TestGame.Screen());
		TestGame.Click("btnGet");
		TestGame.Wait(0.5f);
		Assert.Equal(AchievementGetType.kAlreadyGet, User.GetAchievementState(13));
		Assert.Equal(50, User.Diamond);
		Assert.DoesNotContain("goAchievementRedPoint", TestGame.Screen());
	}

	// Fragments of a hero not owned, handed to the reward popup as a level chest would, are kept; with as many as the
	// hero's exchange needs (10 for Candy Annie) the shop's dot is lit until the hero is owned.
	[Fact]
	public void EnoughFragmentsForAHeroLightTheShopDotUntilItIsOwned()
	{
		TestGame.Boot();
		OpenBook();
		User.Diamond = 200;
		System.Collections.Generic.List<GetInfo> list = new System.Collections.Generic.List<GetInfo>();
		list.Add(new GetInfo { eType = GetPropType.kFragment, nNum = 9, strParam = "1004" });
		ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list);
		TestGame.Wait(0.5f);
		Assert.Equal(9, User.GetHeroOwnInfo(1004).nFragmentNum);
		Assert.DoesNotContain("goShopRedPoint", TestGame.Screen());

		list[0].nNum = 1;
		TestGame.Click("GetPanel(Clone)/btnClose");
		ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list);
		TestGame.Wait(0.5f);
		Assert.Contains("goShopRedPoint sprite=common_red_point", TestGame.Screen());

		TestGame.Click("GetPanel(Clone)/btnClose");
		TestGame.Click("togShop");
		TestGame.Wait(1f);
		Click(ShopHero("糖果安妮").btnBuy.gameObject);
		Assert.True(User.GetHeroOwnInfo(1004).bGet);
		Assert.DoesNotContain("goShopRedPoint", TestGame.Screen());
	}
}
