// The player's saved data (UserInfoMgr) and the countdowns that drive it (TimesMgr): saving on quit, power coming back
// over time, the daily login reward and the free-key countdown.
using System;
using LitJson;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    // Moves a saved time (milliseconds, or a day number) back, as if that much time had passed since.
    static void MoveSavedTimeBack(string field, long amount)
    {
        JsonData data = JsonMapper.ToObject(PlayerPrefs.GetString("UserInfoData"));
        data[field] = (long)data[field] - amount;
        PlayerPrefs.SetString("UserInfoData", data.ToJson());
        PlayerPrefs.Save();
    }

    [Fact]
    public void DiamondsSpentBeforeQuitAreStillSpentAfterRestart()
    {
        // The host's start, GameMain checking the data; then the host's quit, GameMain saving it.
        string saveFolder = TestGame.Boot();
        UserInfoMgr user = ISingleton<UserInfoMgr>.Instance();
        int heardDiamondChange = 0;
        Callback onDiamondChange = () => heardDiamondChange++;
        Messenger.AddListener(onDiamondChange, UserInfoEventType.EN_DIAMOND_CHANGE);
        user.Diamond += 100;
        user.Diamond -= 60;
        user.LevelData["1"]["score"] = 1234;
        EngineHost.Quit();
        Assert.Equal(2, heardDiamondChange);

        TestGame.Boot(LanguageType.Chinese, saveFolder);
        user = ISingleton<UserInfoMgr>.Instance();

        Assert.Equal(40, user.Diamond);
        Assert.Equal(1234, user.GetBestScore(1));
        Assert.True(user.ExitTime > 0);
    }

    [Fact]
    public void PowerComesBackOnePointPerRecoverTime()
    {
        TestGame.Boot();
        UserInfoMgr user = TestGame.User;
        int heardPowerChange = 0;
        Callback onPowerChange = () => heardPowerChange++;
        user.Power -= 2;
        Messenger.AddListener(onPowerChange, UserInfoEventType.EN_POWER_CHANGE);
        try
        {
            EngineHost.Run(UserInfoMgr.POWER_RECOVER_TIME / 1000f - 1f);
            Assert.Equal(user.PowerLimit - 2, user.Power);

            EngineHost.Run(2f);
            Assert.Equal(user.PowerLimit - 1, user.Power);

            EngineHost.Run(UserInfoMgr.POWER_RECOVER_TIME / 1000f);
            Assert.Equal(user.PowerLimit, user.Power);

            EngineHost.Run(UserInfoMgr.POWER_RECOVER_TIME / 1000f);
            Assert.Equal(user.PowerLimit, user.Power);
        }
        finally
        {
            Messenger.RemoveListener(onPowerChange, UserInfoEventType.EN_POWER_CHANGE);
        }
        Assert.Equal(2, heardPowerChange);
    }

    // The daily reward's cards: day 1 is claimed at the first start, day 2 only on a later day.
    [Fact]
    public void LoginRewardCanBeTakenOnceADay()
    {
        string saveFolder = TestGame.Boot();
        TestGame.Click("btnGet#1");
        Assert.Equal(LoginRewardGetType.kCanNotGet, ISingleton<UserInfoMgr>.Instance().GetSignIn(2));
        EngineHost.Quit();

        MoveSavedTimeBack("lSignInDay", 1);
        TestGame.Boot(saveFolder: saveFolder);
        TestGame.Click("btnGet#2");
        UserInfoMgr user = ISingleton<UserInfoMgr>.Instance();
        Assert.Equal(LoginRewardGetType.kGot, user.GetSignIn(2));
        Assert.Equal(20, user.Diamond);
        Assert.False(user.CanSignIn());
    }

    [Fact]
    public void FreeKeyCountdownEndsAndTheKeyCanBeTakenAgain()
    {
        string saveFolder = TestGame.Boot();
        UserInfoMgr user = TestGame.User;
        string shown = null;
        bool finished = false;
        Action<TimesMgrItemInfo, bool> onKeyCountDown = (info, bFinish) =>
        {
            if (bFinish) finished = true;
            else shown = info.TimeToString(TimesFormatType.kColonNoDayAddZero);
        };

        user.CanGetFreeKey = false;
        TimesMgr.Instance().AddEventCallback(CountDownType.kKey, onKeyCountDown);
        EngineHost.Run(1.5f);
        Assert.Equal("23:59:59", shown);
        EngineHost.Quit();

        // Nearly a day later only two seconds are left.
        MoveSavedTimeBack("lFreeKeyTime", UserInfoMgr.FREE_KEY_TIME - 2000);
        TestGame.Boot(saveFolder: saveFolder, seconds: 0.5f);
        user = TestGame.User;
        Assert.False(user.CanGetFreeKey);
        TimesMgr.Instance().AddEventCallback(CountDownType.kKey, onKeyCountDown);
        Assert.False(finished);

        EngineHost.Run(3f);

        Assert.True(finished);
        Assert.True(user.CanGetFreeKey);
    }
}
