// Spending diamonds in the menus: a prop from the shop's prop tab (10 diamonds), 10 power (60 diamonds) and a key
// (free once, then 20 diamonds). Each purchase is credited by the reward popup (GetPanel); too few diamonds open the
// diamond shop instead and take nothing.
using UnityEngine;
using Xunit;

public class ShopTests
{
    static UserInfoMgr User
    {
        get { return ISingleton<UserInfoMgr>.Instance(); }
    }

    // The game started, the daily reward popup closed and the book opened to the level map and menu bar.
    static void OpenMenu(int nDiamond)
    {
        TestGame.Boot();
        TestGame.Click("LoginRewardPanel(Clone)/btnClose");
        TestGame.Click("btnStart");
        TestGame.Wait(3f);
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

    [Fact]
    public void BuyingPowerWithTooFewDiamondsOpensTheDiamondShop()
    {
        OpenMenu(59);
        int nPower = User.Power;
        TestGame.Click("btnAddPower");
        TestGame.Click("BuyPowerPanel(Clone)/btnBuy");
        TestGame.Wait(0.5f);

        Assert.Equal(59, User.Diamond);
        Assert.Equal(nPower, User.Power);
        Assert.Contains("window BuyDiamondPanel(Clone)", TestGame.Screen());
    }

    // No control opens the key panel (its callers, the boss levels and the menu's add-key button, are not wired), so
    // it is opened as they would open it.
    [Fact]
    public void TheFreeKeyIsGivenOnceThenAKeyCostsTwentyDiamonds()
    {
        OpenMenu(25);
        ISingleton<BuyKeyPanelMgr>.Instance().ShowBuyKeyPanel();
        EngineHost.Frame();
        Assert.True(User.CanGetFreeKey);
        TestGame.Click("btnGetKey");
        TestGame.Wait(0.5f);

        Assert.Equal(1, User.Key);
        Assert.False(User.CanGetFreeKey);
        Assert.Contains("goKeyItem sprite=common_key", TestGame.Screen());
        TestGame.Click("GetPanel(Clone)/btnClose");
        TestGame.Wait(2f);
        Assert.Null(GameScene.FindActive("btnGetKey"));
        Assert.Contains("labGetKeyCountDown label=\"23:59:5", TestGame.Screen());

        TestGame.Click("btnBuyKey");
        TestGame.Wait(0.5f);
        Assert.Equal(2, User.Key);
        Assert.Equal(5, User.Diamond);
    }

    [Fact]
    public void BuyingAKeyWithTooFewDiamondsOpensTheDiamondShop()
    {
        OpenMenu(19);
        User.CanGetFreeKey = false;
        ISingleton<BuyKeyPanelMgr>.Instance().ShowBuyKeyPanel();
        EngineHost.Frame();
        TestGame.Click("btnBuyKey");
        TestGame.Wait(0.5f);

        Assert.Equal(0, User.Key);
        Assert.Equal(19, User.Diamond);
        Assert.Contains("window BuyDiamondPanel(Clone)", TestGame.Screen());
    }
}
