// The game's outside services on their stand-ins: buying diamonds and heroes with money through the channel store
// (which never pays), orders left pending at quit and asked after at the next start, minor protection (age, play
// time, recharge limits), the KTPlay community login (refused), the SDK login panel and the DataEye events of a
// level. Only these tests answer as a store that was paid, by calling the game's callbacks as the store would.
using System;
using System.IO;
using UnityEngine;
using Xunit;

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

    static UserInfoMgr User
    {
        get { return ISingleton<UserInfoMgr>.Instance(); }
    }

    static SDKController Sdk
    {
        get { return GALNELOR.MonoSingleton<SDKController>.GetSingleton(); }
    }

    static RootManager Orders
    {
        get { return GALNELOR.MonoSingleton<RootManager>.GetSingleton(); }
    }

    static void OpenBook()
    {
        TestGame.Click("btnStart");
        TestGame.Wait(3f);
    }

    static void ClickObject(GameObject go)
    {
        Assert.True(go.activeInHierarchy, go.name + " is not on screen:\n" + TestGame.Screen());
        UICamera.Click(go);
        EngineHost.Frame();
    }

    static BuyDiamondItem DiamondOffer(string price)
    {
        foreach (BuyDiamondItem item in UnityEngine.Object.FindObjectsOfType<BuyDiamondItem>())
            if (item.gameObject.activeInHierarchy && item.labBuy.text == "[b]" + price + "[-]")
                return item;
        throw new Exception("no diamond offer for " + price + " on screen:\n" + TestGame.Screen());
    }

    static ShopHeroItem HeroOffer(string name)
    {
        foreach (ShopHeroItem item in UnityEngine.Object.FindObjectsOfType<ShopHeroItem>())
            if (item.gameObject.activeInHierarchy && item.labName.text == name)
                return item;
        throw new Exception("no hero offer " + name + " on screen:\n" + TestGame.Screen());
    }

    static int CountOf(string text, string part)
    {
        int count = 0;
        for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + part.Length))
            count++;
        return count;
    }

    // What the Java side sends on its own (UnitySendMessage to "AllScene"), here after the channel's sign-in.
    static void SignInWithAge(int age)
    {
        GameObject.Find("AllScene").SendMessage("OnSDKLoginCallBack", age.ToString());
    }

    [Fact]
    public void U15_BuyingDiamondsWithMoneyEndsUnpaidAndOnlyAPaidAnswerCreditsThem()
    {
        TestGame.Boot();
        OpenBook();
        TestGame.Click("btnAddDiamond");
        TestGame.Wait(1f);
        Assert.Contains("window BuyDiamondPanel(Clone)", TestGame.Screen());
        int diamonds = User.Diamond;

        BuyDiamondItem offer = DiamondOffer("6");
        ClickObject(offer.btnBuy.gameObject);
        TestGame.Wait(1f);

        Assert.Contains("调用联想的支付SDK，产品ID为：260948。", _log.ToString());
        Assert.Contains("支付失败", _log.ToString());
        Assert.Contains("[DataEye] DCEvent.onEvent(单击购买钻石按钮：6)", _log.ToString());
        Assert.Equal(diamonds, User.Diamond);
        Assert.DoesNotContain("window GetPanel", TestGame.Screen());
        Assert.True(offer.btnBuy.isEnabled);

        // The store (test only) reports the order paid: the reward popup credits 60 diamonds.
        Sdk.onLenovoPayResult("0");
        TestGame.Wait(1f);

        Assert.Contains("window GetPanel(Clone)", TestGame.Screen());
        Assert.Equal(diamonds + 60, User.Diamond);
        Assert.Contains("[DataEye] DCCoin.gain(购买钻石, 钻石, 60, " + (diamonds + 60) + ")", _log.ToString());
    }

    [Fact]
    public void U13_BuyingAHeroWithMoneyEndsUnpaidAndOnlyAPaidAnswerGivesTheHero()
    {
        TestGame.Boot();
        // The table sells every hero for diamonds; here one is offered for money (30 yuan), as nBuyType 2 says.
        SelectHeroConfig config = ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigByHeroID(1010);
        config.nBuyType = 2;
        config.nPrice = 30;
        OpenBook();
        TestGame.Click("togShop");
        TestGame.Wait(1f);

        ShopHeroItem offer = HeroOffer("捣蛋熊");
        Assert.Equal("30元", offer.labMoney.text);
        Assert.True(offer.labMoney.gameObject.activeInHierarchy);
        int diamonds = User.Diamond;
        ClickObject(offer.btnBuy.gameObject);
        TestGame.Wait(1f);

        Assert.Contains("调用联想的支付SDK，产品ID为：1010。", _log.ToString());
        Assert.Contains("支付失败", _log.ToString());
        Assert.Contains("[DataEye] DCEvent.onEvent(单击购买角色按钮：捣蛋熊)", _log.ToString());
        Assert.False(User.GetHeroOwnInfo(1010).bGet);
        Assert.True(offer.btnBuy.gameObject.activeInHierarchy);

        // The same from the hero's detail panel.
        ClickObject(offer.btnShowDetail.gameObject);
        TestGame.Wait(1f);
        Assert.Contains("window HeroDetailPanel(Clone)", TestGame.Screen());
        int payCalls = CountOf(_log.ToString(), "调用联想的支付SDK，产品ID为：1010。");
        TestGame.Click("btnBuyByMoney");
        TestGame.Wait(1f);
        Assert.Equal(payCalls + 1, CountOf(_log.ToString(), "调用联想的支付SDK，产品ID为：1010。"));
        Assert.False(User.GetHeroOwnInfo(1010).bGet);

        // The store (test only) reports the order paid: the hero is owned and the panel shows it.
        Sdk.onLenovoPayResult("0");
        EngineHost.Frame();

        Assert.True(User.GetHeroOwnInfo(1010).bGet);
        Assert.True(GameScene.FindActive("HeroDetailPanel(Clone)/goGot") != null);
        Assert.Null(GameScene.FindActive("btnBuyByMoney"));
        Assert.Equal(diamonds, User.Diamond);
    }

    [Fact]
    public void B07_AnOrderPendingAtQuitIsAskedAfterAtTheNextStartAndClearedAsUnpaid()
    {
        // An order sent to the store and not yet answered when the player quits.
        string save = TestGame.Boot();
        Orders.MyPayExpend("1001", null);
        EngineHost.Quit();
        string pending = PlayerPrefs.GetString("OldOrderId");
        Assert.EndsWith(",1001;", pending);

        // Next start: the game asks the store for its products; this store lists none, so no order is asked after.
        TestGame.Boot(saveFolder: save);
        Assert.Equal(2, CountOf(_log.ToString(), "[Java] com.unity3d.player.UnityPlayerActivity.GetPayInfo()"));
        Assert.Equal(pending, PlayerPrefs.GetString("OldOrderId"));

        // A store that lists its products (test only): the pending order is asked after and answered unpaid.
        int diamonds = User.Diamond;
        Orders.OnPayInfo("1001;6;6.0;CNY;60;60");
        Assert.Contains("[Java] com.unity3d.player.UnityPlayerActivity.MyQueryPayment(" + pending.Replace(";", "").Replace(",", ", ") + ")", _log.ToString());
        TestGame.Wait(1f);
        Assert.Contains("返回CODE：0", _log.ToString());
        Assert.Equal(string.Empty, PlayerPrefs.GetString("OldOrderId"));
        Assert.Equal(diamonds, User.Diamond);
        Assert.DoesNotContain("window GetPanel", TestGame.Screen());

        // Another start with an order of 300+30 diamonds pending, which the store (test only) answers paid.
        Orders.MyPayExpend("1002", null);
        EngineHost.Quit();
        TestGame.Boot(saveFolder: save);
        diamonds = User.Diamond;
        Orders.OnPayInfo("1002;30;30.0;CNY;330;330");
        Orders.OnQueryPaySuccessed("1");
        TestGame.Wait(1f);
        Assert.Contains("window GetPanel(Clone)", TestGame.Screen());
        Assert.Equal(diamonds + 330, User.Diamond);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("OldOrderId"));
    }

    [Fact]
    public void B08_RechargeLimitsByAgeShowTheirTipsAndAnAllowedPaymentStaysUnpaid()
    {
        TestGame.Boot();
        PayInfo pay = new PayInfo();
        pay.itemId = "2";
        pay.productName = "shop_diamond_2";
        pay.productDesc = "shop_diamond_2";
        bool credited = false;

        // Under eight: no payment at all.
        SignInWithAge(7);
        pay.price = 6;
        Sdk.OnSDKPay(pay, () => credited = true);
        TestGame.Wait(1f);
        Assert.Equal(7, PlayerPrefs.GetInt("userAge"));
        Assert.Contains("label=\"实名认证失败或未满八周岁，无法进行充值\"", TestGame.Screen());

        // Twelve: at most 50 a payment.
        SignInWithAge(12);
        pay.price = 68;
        Sdk.OnSDKPay(pay, () => credited = true);
        TestGame.Wait(1f);
        Assert.Contains("label=\"充值限额，无法继续充值\"", TestGame.Screen());
        Assert.DoesNotContain("调用支付SDK", _log.ToString());

        // Adult: the payment goes to the store, which does not pay; nothing is credited or counted.
        SignInWithAge(20);
        pay.price = 30;
        Sdk.OnSDKPay(pay, () => credited = true);
        TestGame.Wait(1f);
        Assert.Contains("调用支付SDK，产品信息为：", _log.ToString());
        Assert.Contains("支付失败", _log.ToString());
        Assert.False(credited);
        Assert.Equal(0, User.nRechargeTotal);
    }

    [Fact]
    public void B08_AMinorsDailyPlayTimeRunsOutWithATip()
    {
        // A twelve-year-old signs in: ninety minutes of play for the day start counting down.
        string save = TestGame.Boot();
        SignInWithAge(12);
        long left = 0;
        TimesMgr.Instance().AddEventCallback(CountDownType.gameTime, (info, finished) => left = info.lLeftTime);
        Assert.InRange(left, 5400000 - 1000, 5400000);
        TestGame.Wait(1f);
        EngineHost.Quit();

        // Later the same day, with two seconds of the day's play time left from the earlier sessions.
        PlayerPrefs.SetString("remnantHealthyGameTime", "2000");
        PlayerPrefs.Save();
        TestGame.Boot(saveFolder: save);
        SignInWithAge(12);
        TestGame.Wait(3f);
        Assert.Contains("label=\"您已经玩了很久了，休息一下~~明天再来吧！\"", TestGame.Screen());
        Assert.Equal("false", PlayerPrefs.GetString("remnantHealthyGameTime"));

        // And the next start that day shows the tip at once.
        EngineHost.Quit();
        TestGame.Boot(saveFolder: save);
        Assert.DoesNotContain("您已经玩了很久了", TestGame.Screen());
        SignInWithAge(12);
        EngineHost.Frame();
        Assert.Contains("label=\"您已经玩了很久了，休息一下~~明天再来吧！\"", TestGame.Screen());
    }

    [Fact]
    public void U36_TheCommunityIsOffAndItsLoginIsRefused()
    {
        TestGame.Boot();
        Assert.DoesNotContain("ShowKTPlayPanel", TestGame.Screen());
        string nickName = User.strNickName;

        Sdk.OnLoginInKT();
        Sdk.OnGameUserLoginInKT("player", "1");
        EngineHost.Frame();

        Assert.Contains("进入KT社区登录!", _log.ToString());
        Assert.False(KTAccountManager.isLoggedIn());
        Assert.Equal(nickName, User.strNickName);
        Assert.DoesNotContain("ShowKTPlayPanel", TestGame.Screen());
    }

    [Fact]
    public void U37_TheSdkLoginPanelCountsThePlayerLoggedInAndStartsLoading()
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
    public void B09_ALevelsStartRestartAndWinAreReportedToDataEye()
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

        // Past the tutorial popup, then right all the way, hopping over the gap and the enemy, into the end point.
        TestGame.PassTutorial();
        HeroObject hero = ISingleton<GameDataManager>.Instance().Hero;
        try
        {
            Input.SetKey(KeyCode.RightArrow, true);
            for (int i = 0; i < 600 && GameScene.FindActive("ResultPanel(Clone)") == null; i++)
            {
                float x = hero.Obj.transform.position.x;
                if (hero.Controller.State.IsGrounded && x > 220f && x < 1200f)
                    TestGame.Key(KeyCode.Space);
                else
                    EngineHost.Frame();
            }
        }
        finally
        {
            Input.SetKey(KeyCode.RightArrow, false);
        }
        TestGame.Wait(1f);
        Assert.Contains("[DataEye] DCLevels.complete(1_1)", _log.ToString());
    }
}
