// The hero screens as a player uses them: choosing the hero of a class, trying a hero not owned, buying one with
// diamonds in the shop or from its detail window.
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Each test boots the game, sets the player's saved state directly through User, opens a menu tab
/// and clicks widgets by name. It then checks both the rendered screen text and what User has
/// stored. Hero 1004 costs 160 diamonds and hero 1005 costs 180.
/// </summary>
public class HeroScreenTests
{
	/// <summary>
	/// Opens the book before clicking the tab, then waits a second so the tab's panel is on screen
	/// before the test reads it.
	/// </summary>
	static void OpenMenu(string tab)
	{
		TestGame.OpenBook();
		TestGame.Click(tab);
		TestGame.Wait(1f);
	}

	[Fact]
	public void UsingAnOwnedHeroPutsItInItsClassSlot()
	{
		TestGame.Boot();
		User.SetLevelData(1, 3);	// winning level 1 gives hero 1002
		OpenMenu("togSelectHero");
		Assert.Contains("labHeroName label=\"匹诺曹\"", TestGame.Screen());

		TestGame.Click("ToggleRemote");
		TestGame.Click("H_1002");
		string screen = TestGame.Screen();
		Assert.Contains("labHeroName label=\"穿靴子的猫\"", screen);
		Assert.Contains("labGot label=\"[b]已获得[-]\"", screen);

		TestGame.Click("H_1002/btnUse");
		// Hero 1002 goes into slot 1, and the other slots keep 1001.
		Assert.Equal(new int[] { 1001, 1002, 1001 }, User.GetUsingHeroArray());
	}

	[Fact]
	public void TryingAHeroStartsItsTrialLevel()
	{
		TestGame.Boot();
		OpenMenu("togSelectHero");

		TestGame.Click("H_1004");
		string screen = TestGame.Screen();
		Assert.Contains("labPrice label=\"[b]160[-]\"", screen);
		Assert.Null(GameScene.FindActive("H_1001/btnUse"));

		TestGame.Click("H_1004/btnDemo");
		TestGame.Wait(1f);
		Assert.Equal(2001, User.CurrLevelID);
		// A trial fills all three slots with the tried hero.
		Assert.Equal(new int[] { 1004, 1004, 1004 }, User.GetTrailHeroArray());
		Assert.Equal(10, User.Power);
		Assert.DoesNotContain("window MainMenuPanel", TestGame.Screen());
	}

	[Fact]
	public void BuyingAHeroWithDiamondsOwnsAndUsesIt()
	{
		TestGame.Boot();
		User.Diamond = 200;
		OpenMenu("togShop");

		Click(ShopHero("糖果安妮").btnBuy.gameObject);
		// 200 minus the 160 price shown in the trial test leaves 40.
		Assert.Equal(40, User.Diamond);
		Assert.True(User.GetHeroOwnInfo(1004).bGet);
		// The bought hero 1004 takes slot 0.
		Assert.Equal(1004, User.GetUsingHeroArray()[0]);
		Assert.Contains("labGoGot label=\"[b]已获得[-]\"", TestGame.Screen());
	}

	[Fact]
	public void BuyingAHeroWithTooFewDiamondsOpensTheDiamondShop()
	{
		TestGame.Boot();
		User.Diamond = 100;
		OpenMenu("togShop");

		// 100 diamonds is below the 160 price, so the shop opens and neither diamonds nor
		// ownership change.
		Click(ShopHero("糖果安妮").btnBuy.gameObject);
		TestGame.Wait(0.5f);
		Assert.Contains("window BuyDiamondPanel", TestGame.Screen());
		Assert.Equal(100, User.Diamond);
		Assert.False(User.GetHeroOwnInfo(1004).bGet);
	}

	[Fact]
	public void HeroDetailShowsTheHeroAndBuysIt()
	{
		TestGame.Boot();
		User.Diamond = 100;
		OpenMenu("togShop");

		TestGame.Click("btnShowDetail#2");
		TestGame.Wait(0.5f);
		string screen = TestGame.Screen();
		Assert.Contains("window HeroDetailPanel", screen);
		Assert.Contains("labName label=\"彼得潘\"", screen);
		Assert.Contains("labDiamond label=\"180\"", screen);

		// 100 diamonds is below the 180 shown, so this first try only opens the diamond shop.
		TestGame.Click("HeroDetailPanel(Clone)/btnBuy");
		TestGame.Wait(0.5f);
		Assert.Contains("window BuyDiamondPanel", TestGame.Screen());
		Assert.False(User.GetHeroOwnInfo(1005).bGet);

		User.Diamond = 200;
		TestGame.Click("HeroDetailPanel(Clone)/btnBuy");
		// 200 minus 180 leaves 20, and hero 1005 goes into slot 1.
		Assert.Equal(20, User.Diamond);
		Assert.True(User.GetHeroOwnInfo(1005).bGet);
		Assert.Equal(1005, User.GetUsingHeroArray()[1]);
		Assert.Contains("labBtnGet label=\"已获得\"", TestGame.Screen());

		TestGame.Click("HeroDetailPanel(Clone)/btnClose");
		TestGame.Wait(0.5f);
		Assert.DoesNotContain("window HeroDetailPanel", TestGame.Screen());
	}
}
