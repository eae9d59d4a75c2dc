// The level map as a player uses it: swiping through the chapters and the boss chapter, starting a level with power,
// unlocking a chapter, and entering a boss level with a key.
using UnityEngine;
using Xunit;
using static TestGame;

public class LevelSelectTests
{
	static void Swipe(float dx)
	{
		UICamera.Drag(GameScene.FindActive("SelectLevelPanel(Clone)/btnSlider"), new Vector2(dx, 0f));
		EngineHost.Frame();
	}

	[Fact]
	public void SwipingTurnsTheChaptersAndTheBattleTabShowsTheBossChapter()
	{
		TestGame.Boot();
		OpenBook();

		Swipe(-300f);
		string screen = TestGame.Screen();
		Assert.Contains("labTitle label=\"第二章\"", screen);
		Assert.Contains("Level6 [button disabled]", screen);
		Assert.Equal(2, User.CurrSelectChapterID);

		TestGame.Click("toggleBattle");
		screen = TestGame.Screen();
		Assert.Contains("labTitle label=\"挑战关\"", screen);
		Assert.Contains("Boss201 [button disabled]", screen);

		// Back to the story chapters; swiping right from the first wraps round to the last.
		TestGame.Click("toggleNormal");
		Swipe(300f);
		Assert.Contains("labTitle label=\"第三章\"", TestGame.Screen());
		Assert.Equal(3, User.CurrSelectChapterID);

		// Chapter 3's boss chapter holds the boss level its last level opens.
		TestGame.Click("toggleBattle");
		screen = TestGame.Screen();
		Assert.Contains("labTitle label=\"挑战关二\"", screen);
		Assert.Contains("Boss203 [button disabled]", screen);
		Assert.DoesNotContain("Boss201", screen);
	}

	[Fact]
	public void StartingALevelSpendsOnePower()
	{
		TestGame.Boot();
		OpenBook();

		TestGame.Click("Level1");
		Assert.Equal(9, User.Power);
		TestGame.Wait(1f);
		string screen = TestGame.Screen();
		Assert.DoesNotContain("window SelectLevelPanel", screen);
		Assert.DoesNotContain("window MainMenuPanel", screen);
		Assert.Equal(1, User.CurrLevelID);
	}

	[Fact]
	public void WithoutPowerALevelOffersToBuyPower()
	{
		TestGame.Boot();
		OpenBook();
		User.Power = 0;

		TestGame.Click("Level1");
		TestGame.Wait(0.5f);
		string screen = TestGame.Screen();
		Assert.Contains("window BuyPowerPanel", screen);
		Assert.Contains("window SelectLevelPanel", screen);
		Assert.Equal(0, User.Power);
	}

	[Fact]
	public void ALockedChapterIsUnlockedWithDiamondsButNotWithout()
	{
		TestGame.Boot();
		PassLevelsUpTo(10);
		OpenBook();
		Swipe(300f);
		Assert.Contains("Level11 [button]", TestGame.Screen());

		TestGame.Click("Level11");
		TestGame.Wait(0.5f);
		Assert.Contains("window UnlockPanel", TestGame.Screen());
		Assert.Equal(10, User.Power);

		// 10 stars of 20 and no diamonds: refused, the diamond shop opens.
		TestGame.Click("btnUnlock");
		TestGame.Wait(0.5f);
		Assert.Contains("window BuyDiamondPanel", TestGame.Screen());
		Assert.False(User.GetChapterState(3));

		User.Diamond = 120;
		TestGame.Click("btnUnlock");
		TestGame.Wait(0.5f);
		Assert.True(User.GetChapterState(3));
		Assert.Equal(20, User.Diamond);
		Assert.DoesNotContain("window UnlockPanel", TestGame.Screen());

		TestGame.Click("Level11");
		Assert.Equal(9, User.Power);
	}

	[Fact]
	public void ABossLevelTakesAKeyAndOffersOneWhenThereIsNone()
	{
		TestGame.Boot();
		PassLevelsUpTo(5);
		User.SetBossLevelState(201, true);
		OpenBook();
		TestGame.Click("toggleBattle");
		Assert.Contains("Boss201 [button]", TestGame.Screen());

		TestGame.Click("Boss201");
		TestGame.Wait(0.5f);
		Assert.Contains("window BuyKeyPanel", TestGame.Screen());

		TestGame.Click("btnGetKey");
		TestGame.Wait(0.5f);
		Assert.Equal(1, User.Key);
		Assert.False(User.CanGetFreeKey);

		TestGame.Click("Boss201");
		Assert.Equal(0, User.Key);
		Assert.Equal(10, User.Power);
		TestGame.Wait(1f);
		Assert.Equal(201, User.CurrLevelID);
		Assert.DoesNotContain("window SelectLevelPanel", TestGame.Screen());
	}
}
