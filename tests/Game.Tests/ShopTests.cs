// Spending diamonds in the menus: a prop from the shop's prop tab (10 diamonds), 10 power (60 diamonds) and a key
// (20 diamonds once the free one is taken). Each purchase is credited by the reward popup (GetPanel); too few diamonds
// open the diamond shop instead and take nothing.
using UnityEngine;
using Xunit;
using static TestGame;

public class ShopTests
{
    static void OpenMenu(int nDiamond)
    {
        TestGame.OpenMenu();
        User.Diamond = nDiamond;
    }

    static void OpenPropShop(int nDiamond)
    {
        OpenMenu(nDiamond);
        TestGame.Click("togShop");
        TestGame.Click("toggleProp");
        TestGame.Wait(0.5f);
    }

    [Fact]
    public void BuyingAMagnetTakesTenDiamondsAndTheRewardPopupAddsIt()
    {
        OpenPropShop(25);
        TestGame.Click("btnBuy#3");
        TestGame.Wait(0.5f);

        Assert.Equal(15, User.Diamond);
        Assert.Equal(1, User.GetPropInfo((int)PropType.kMagnet).nNum);
        string screen = TestGame.Screen();
        Assert.Contains("window GetPanel(Clone)", screen);
        Assert.Contains("sprIcon sprite=prop_2", screen);
        Assert.Contains("labDiamondNum label=\"[b]15[-]\"", screen);

        TestGame.Click("GetPanel(Clone)/btnClose");
        Assert.DoesNotContain("window GetPanel(Clone)", TestGame.Screen());
    }

    [Fact]
    public void BuyingAPropWithTooFewDiamondsOpensTheDiamondShop()
    {
        OpenPropShop(9);
        TestGame.Click("btnBuy#1");
        TestGame.Wait(0.5f);

        Assert.Equal(9, User.Diamond);
        Assert.Equal(0, User.GetPropInfo((int)PropType.kCover).nNum);
        string screen = TestGame.Screen();
        Assert.Contains("window BuyDiamondPanel(Clone)", screen);
        Assert.Contains("labGivePercent label=\"+15%\"", screen);
        Assert.DoesNotContain("window GetPanel(Clone)", screen);
    }

    [Fact]
    public void BuyingPowerTakesSixtyDiamondsForTenPower()
    {
        OpenMenu(70);
        int nPower = User.Power;
        TestGame.Click("btnAddPower");
        Assert.Contains("window BuyPowerPanel(Clone)", TestGame.Screen());
        TestGame.Click("BuyPowerPanel(Clone)/btnBuy");
        TestGame.Wait(0.5f);

        Assert.Equal(10, User.Diamond);
        Assert.Equal(nPower + 10, User.Power);
        Assert.Contains("goPowerItem sprite=common_power", TestGame.Screen());

        TestGame.Click("GetPanel(Clone)/btnClose");
        TestGame.Click("BuyPowerPanel(Clone)/btnClose");
        TestGame.Wait(0.5f);
        Assert.DoesNotContain("window BuyPowerPanel(Clone)", TestGame.Screen());
    }

    // The boss level's key panel, once the free key is taken: its countdown runs and a key costs 20 diamonds.
    [Fact]
    public void OnceTheFreeKeyIsTakenAKeyCostsTwentyDiamonds()
    {
        TestGame.Boot();
        PassLevelsUpTo(5);
        User.SetBossLevelState(201, true);
        User.CanGetFreeKey = false;
        User.Diamond = 25;
        TestGame.OpenBook();
        TestGame.Click("toggleBattle");
        TestGame.Click("Boss201");
        TestGame.Wait(2f);
        Assert.Null(GameScene.FindActive("btnGetKey"));
        Assert.Contains("labGetKeyCountDown label=\"23:59:5", TestGame.Screen());

        TestGame.Click("btnBuyKey");
        TestGame.Wait(0.5f);
        Assert.Equal(1, User.Key);
        Assert.Equal(5, User.Diamond);
        Assert.Contains("goKeyItem sprite=common_key", TestGame.Screen());
    }
}
