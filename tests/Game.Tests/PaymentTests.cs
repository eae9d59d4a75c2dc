// The game's outside services on their stand-ins: buying diamonds and heroes with money through the channel store
// (which never pays), orders left pending at quit and asked after at the next start, minor protection (age, play
// time, recharge limits), the KTPlay community login (refused), the SDK login panel and the DataEye events of a
// level. Only these tests answer as a store that was paid, by calling the game's callbacks as the store would.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

public class PaymentTests : IDisposable
{
    readonly TextWriter _stderr = Console.Error;
    readonly StringWriter _log = new StringWriter();

    public PaymentTests()
    {
        Console.SetError(_log);
    }

    public void Dispose()
    {
        Console.SetError(_stderr);
    }

    static SDKController Sdk
    {
        get { return GALNELOR.MonoSingleton<SDKController>.GetSingleton(); }
    }

    static RootManager Orders
    {
        get { return GALNELOR.MonoSingleton<RootManager>.GetSingleton(); }
    }

    static int CountOf(string text, string part)
    {
        int count = 0;
        for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + part.Length))
            count++;
        return count;
    }

    static void OpenDiamondShop()
    {
        OpenBook();
        TestGame.Click("btnAddDiamond");
        TestGame.Wait(1f);
    }

    // Diamond pack 3 (68 yuan) bought on each store channel the scene can set: the request goes to that channel's store
    // once, which does not pay; only a paid answer (test only) through that channel's callback credits 680+100.
    [Theory]
    [InlineData("Lenovo", "调用联想的支付SDK，产品ID为：260950。", "onLenovoPayResult", "0")]
    [InlineData("MiGu", "调用咪咕的支付SDK，产品ID为：003。", "onMiGuPayResult", "0")]
    [InlineData("HuaWei", "调用华为的支付SDK，产品ID为：003。", "onHuaWeiPayResult", "0")]
    [InlineData("YiJie", "调用易接的支付SDK，产品ID为：3。", "onPayResult", "{\"result\":\"0\",\"customParams\":\"\"}")]
    [InlineData("SDK", "调用支付SDK，产品信息为：", "onSDKPayResult", "0")]
    public void BuyingDiamondsGoesToTheChannelsStoreOnceEndsUnpaidAndOnlyAPaidAnswerCreditsThem(string channel, string request, string callback, string paid)
    {
        TestGame.Boot(channel: channel, age: 20);
        OpenDiamondShop();
        int diamonds = User.Diamond;
        TestGame.Click("btnBuy#3");
        TestGame.Wait(1f);

        Assert.Equal(1, CountOf(_log.ToString(), request));
        Assert.Equal(1, CountOf(_log.ToString(), "------------PayResult="));
        Assert.Contains("[DataEye] DCEvent.onEvent(单击购买钻石按钮：68)", _log.ToString());
        Assert.Equal(diamonds, User.Diamond);
        Assert.DoesNotContain("window GetPanel", TestGame.Screen());

        // The store (test only) reports the order paid: the reward popup credits the pack.
        GameObject.Find("AllScene").SendMessage(callback, paid);
        TestGame.Wait(1f);
        Assert.Contains("window GetPanel(Clone)", TestGame.Screen());
        Assert.Equal(diamonds + 780, User.Diamond);
    }

    // A pack asked for again after other unpaid orders: the paid answer credits the pack asked for last.
    [Fact]
    public void APaidYiJieAnswerCreditsTheLastPackAskedFor()
    {
        TestGame.Boot(channel: "YiJie", age: 20);
        OpenDiamondShop();
        int diamonds = User.Diamond;
        TestGame.Click("btnBuy#3");
        TestGame.Wait(1f);
        TestGame.Click("btnBuy#1");
        TestGame.Wait(1f);
        TestGame.Click("btnBuy#3");
        TestGame.Wait(1f);

        GameObject.Find("AllScene").SendMessage("onPayResult", "{\"result\":\"0\",\"customParams\":\"\"}");
        TestGame.Wait(1f);
        Assert.Equal(diamonds + 780, User.Diamond);
    }

    [Fact]
    public void BuyingAHeroWithMoneyEndsUnpaidAndOnlyAPaidAnswerGivesTheHero()
    {
        TestGame.Boot();
        // The hero table sells Light God for money (22 yuan); the Lenovo channel knows it as product 260957.
        OpenBook();
        TestGame.Click("togShop");
        TestGame.Wait(1f);

        ShopHeroItem offer = ShopHero("光明之神");
        Assert.Equal("22元", offer.labMoney.text);
        Assert.True(offer.labMoney.gameObject.activeInHierarchy);
        int diamonds = User.Diamond;
        Click(offer.btnBuy.gameObject);
        TestGame.Wait(1f);

        Assert.Contains("调用联想的支付SDK，产品ID为：260957。", _log.ToString());
        Assert.Contains("支付失败", _log.ToString());
        Assert.Contains("[DataEye] DCEvent.onEvent(单击购买角色按钮：光明之神)", _log.ToString());
        Assert.False(User.GetHeroOwnInfo(1007).bGet);
        Assert.True(offer.btnBuy.gameObject.activeInHierarchy);

        // The same from the hero's detail panel.
        Click(offer.btnShowDetail.gameObject);
        TestGame.Wait(1f);
        Assert.Contains("window HeroDetailPanel(Clone)", TestGame.Screen());
        int payCalls = CountOf(_log.ToString(), "调用联想的支付SDK，产品ID为：260957。");
        TestGame.Click("btnBuyByMoney");
        TestGame.Wait(1f);
        Assert.Equal(payCalls + 1, CountOf(_log.ToString(), "调用联想的支付SDK，产品ID为：260957。"));
        Assert.False(User.GetHeroOwnInfo(1007).bGet);

        // The store (test only) reports the order paid: the hero is owned and the panel shows it.
        Sdk.onLenovoPayResult("0");
        EngineHost.Frame();

        Assert.True(User.GetHeroOwnInfo(1007).bGet);
        Assert.True(GameScene.FindActive("HeroDetailPanel(Clone)/goGot") != null);
        Assert.Null(GameScene.FindActive("btnBuyByMoney"));
        Assert.Equal(diamonds, User.Diamond);
    }

    [Fact]
    public void OrdersPendingAtTheLastQuitAreAskedAfterAtTheNextStartAndClearedAsUnpaid()
    {
        // A save holding two orders sent to the store and not answered before the player quit.
        string save = TestGame.Boot();
        PlayerPrefs.SetString("OldOrderId", "A1,1001;B2,1003;");
        EngineHost.Quit();

        // Next start: the store lists its products, so each pending order is asked after; neither was paid.
        TestGame.Boot(saveFolder: save);
        Assert.Contains("[Java] com.unity3d.player.UnityPlayerActivity.MyQueryPayment(A1, 1001)", _log.ToString());
        Assert.Contains("[Java] com.unity3d.player.UnityPlayerActivity.MyQueryPayment(B2, 1003)", _log.ToString());
        Assert.Equal(string.Empty, PlayerPrefs.GetString("OldOrderId"));
        Assert.Equal(0, User.Diamond);
        Assert.DoesNotContain("window GetPanel", TestGame.Screen());
        EngineHost.Quit();
        TestGame.Boot(saveFolder: save);
        Assert.Equal(2, CountOf(_log.ToString(), "MyQueryPayment("));

        // An order of pack 2 (300+30 diamonds) pending when the store (test only) lists its products again and
        // answers the query paid: the reward popup credits the pack.
        PlayerPrefs.SetString("OldOrderId", "C3,1002;");
        Orders.OnPayInfo("1002;30;30;CNY;shop_diamond_2;shop_diamond_2");
        Orders.OnQueryPaySuccessed("1");
        TestGame.Wait(1f);
        Assert.Contains("window GetPanel(Clone)", TestGame.Screen());
        Assert.Equal(330, User.Diamond);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("OldOrderId"));
    }

    // The generic SDK's sign-in age limits what its channel sells: nothing under eight, at most 50 a purchase under
    // sixteen. A refused purchase shows its tip and goes to no store (an adult's is in the channel test above).
    [Theory]
    [InlineData(7, "btnBuy#1", "实名认证失败或未满八周岁，无法进行充值")]
    [InlineData(12, "btnBuy#3", "充值限额，无法继续充值")]
    public void AMinorsPurchaseOverTheLimitOfTheAgeIsRefusedWithItsTip(int age, string pack, string tip)
    {
        TestGame.Boot(channel: "SDK", age: age);
        OpenDiamondShop();
        TestGame.Click(pack);
        TestGame.Wait(1f);

        Assert.Equal(age, PlayerPrefs.GetInt("userAge"));
        Assert.Contains("label=\"" + tip + "\"", TestGame.Screen());
        Assert.DoesNotContain("调用支付SDK", _log.ToString());
    }

    [Fact]
    public void AMinorsDailyPlayTimeRunsOutWithATip()
    {
        long left = -1;
        Action<TimesMgrItemInfo, bool> onGameTime = (info, finished) => left = info.lLeftTime;
        // An adult's sign-in starts no play-time countdown.
        TestGame.Boot(channel: "SDK", age: 20);
        TimesMgr.Instance().AddEventCallback(CountDownType.gameTime, onGameTime);
        Assert.Equal(-1, left);

        // A twelve-year-old's starts ninety minutes of play for the day counting down.
        string save = TestGame.Boot(channel: "SDK", age: 12);
        TimesMgr.Instance().AddEventCallback(CountDownType.gameTime, onGameTime);
        Assert.InRange(left, 5400000 - 7000, 5400000 - 5000);
        EngineHost.Quit();

        // Later the same day, with two seconds of the day's play time left from the earlier sessions.
        PlayerPrefs.SetString("remnantHealthyGameTime", "2000");
        PlayerPrefs.Save();
        TestGame.Boot(saveFolder: save, channel: "SDK", age: 12);
        Assert.Contains("label=\"您已经玩了很久了，休息一下~~明天再来吧！\"", TestGame.Screen());
        Assert.Equal("false", PlayerPrefs.GetString("remnantHealthyGameTime"));

        // And the next start that day shows the tip at once.
        EngineHost.Quit();
        TestGame.Boot(saveFolder: save, channel: "SDK", age: 12, seconds: 0.5f);
        Assert.Contains("label=\"您已经玩了很久了，休息一下~~明天再来吧！\"", TestGame.Screen());
    }

    // With the community on, the scene's KTPlay object is switched on and the pause menu shows the community button.
    // Its click asks the community to show itself; a login is refused.
    [Fact]
    public void TheCommunityButtonShowsInThePauseMenuAndTheCommunityLoginIsRefused()
    {
        TestGame.Boot(channel: "Lenovo,KTPlay");
        Assert.True(GameObject.Find("KTPlay") != null);
        OpenBook();
        TestGame.Click("Level1");
        TestGame.Wait(4f);
        TestGame.Click("TopRight/Pause");
        Assert.Contains("btnKTPlay sprite=ktplay_icon [button]", TestGame.Screen());
        TestGame.Click("btnKTPlay");
        Assert.Contains("[KTPlay] Show", _log.ToString());

        string nickName = User.strNickName;
        Sdk.OnLoginInKT();
        EngineHost.Frame();
        Assert.Contains("进入KT社区登录!", _log.ToString());
        Assert.Equal(nickName, User.strNickName);
    }

    [Fact]
    public void TheSdkLoginPanelCountsThePlayerLoggedInAndStartsLoading()
    {
        // Nothing in the game opens the login panel (its start was replaced by the loading at GameMain.Start).
        TestGame.Boot();
        ISingleton<LoginPanelMgr>.Instance().ShowLoginPanel();
        TestGame.Wait(1f);
        Assert.Contains("window LoginPanel(Clone)", TestGame.Screen());
        // Without the community there is no sign-in to wait for: the player counts as logged in.
        Assert.Equal(1, User.LoginState);
        Assert.True(GameScene.FindActive("btnLoginOut").GetComponent<UIButton>().isEnabled);

        TestGame.Click("btnLoginIn");
        Assert.Contains("window LoadingPanel(Clone)", TestGame.Screen());
        Assert.DoesNotContain("window LoginPanel", TestGame.Screen());
    }

    [Fact]
    public void ALevelsStartRestartAndWinAreReportedToDataEye()
    {
        TestGame.Boot();
        OpenBook();
        TestGame.Click("Level1");
        TestGame.Wait(4f);
        Assert.Contains("[DataEye] DCLevels.begin(1_1)", _log.ToString());

        TestGame.Click("TopRight/Pause");
        TestGame.Click("btnRestart");
        TestGame.Wait(4f);
        Assert.Contains("[DataEye] DCLevels.fail(1_1, 玩家重开关卡)", _log.ToString());
        Assert.Contains("[DataEye] DCEvent.onEvent(单击暂停界面重新开始按钮)", _log.ToString());
        Assert.Equal(2, CountOf(_log.ToString(), "[DataEye] DCLevels.begin(1_1)"));

        // Right all the way, hopping over the gap and the enemy, into the end point.
        Assert.True(TestGame.RunRight(ResultShown, 20f, 1200f));
        Assert.Contains("[DataEye] DCLevels.complete(1_1)", _log.ToString());
    }
}
