// The game's event bus (Messenger) and the download result its config loaders test.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MessengerTests
{
    public MessengerTests()
    {
        TestGame.ResetStatics();
    }

    // GameInit listens with <object> to EN_CONFIG_COMPLETE, which each config sends with its own type.
    [Fact]
    public void ObjectListenerHearsConfigBroadcastOfItsOwnType()
    {
        List<object> heard = new List<object>();
        Callback<object> onConfigComplete = config => heard.Add(config);
        SceneConfig sceneConfig = new SceneConfig();

        Messenger.AddListener<object>(onConfigComplete, SystemEventType.EN_CONFIG_COMPLETE);
        try
        {
            Messenger.Broadcast(SystemEventType.EN_CONFIG_COMPLETE, sceneConfig);
        }
        finally
        {
            Messenger.RemoveListener<object>(onConfigComplete, SystemEventType.EN_CONFIG_COMPLETE);
        }

        Assert.Contains(sceneConfig, heard);
    }

    // HeroObject sends EN_UI_JUMP_END twice, bare and with a bool; PeterPan and Aladdin each hear their own form.
    [Fact]
    public void EachFormOfOneEventReachesItsOwnListeners()
    {
        int bareCount = 0;
        List<bool> boolHeard = new List<bool>();
        Callback onJumpEnd = () => bareCount++;
        Callback<bool> onJumpEndBool = b => boolHeard.Add(b);

        Messenger.AddListener(onJumpEnd, UIEventType.EN_UI_JUMP_END);
        Messenger.AddListener<bool>(onJumpEndBool, UIEventType.EN_UI_JUMP_END);
        try
        {
            Messenger.Broadcast(UIEventType.EN_UI_JUMP_END);
            Messenger.Broadcast(UIEventType.EN_UI_JUMP_END, true);
        }
        finally
        {
            Messenger.RemoveListener(onJumpEnd, UIEventType.EN_UI_JUMP_END);
            Messenger.RemoveListener<bool>(onJumpEndBool, UIEventType.EN_UI_JUMP_END);
        }

        Assert.Equal(1, bareCount);
        Assert.Equal(new List<bool> { true }, boolHeard);
    }

    // TouchEvent sends EN_UI_LEFT_RIGHT_BUTTON_UP, which nothing listens to; panels remove handlers they may not have added.
    [Fact]
    public void BroadcastWithoutListenerAndRemovingAbsentHandlerAreNoErrors()
    {
        Callback neverAdded = () => { };

        Assert.Null(Record.Exception(() =>
        {
            Messenger.Broadcast(UIEventType.EN_UI_LEFT_RIGHT_BUTTON_UP);
            Messenger.Broadcast(UIEventType.EN_UI_LEFT_RIGHT_BUTTON_UP, 1, "two", 3f);
            Messenger.RemoveListener(neverAdded, UIEventType.EN_UI_LEFT_RIGHT_BUTTON_UP);
            Messenger.RemoveListener<int>(delegate(int n) { }, SystemEventType.EN_HIT_BALLOON_WIN);
        }));
    }

    // DownLoadResources reports success as EN_DOWNLOAD_SUCESS; KeyConfigMgr accepts EN_DOWNLOAD_SUCCESS and
    // BuyPowerConfigMgr SUCCESS, so both tables load and announce EN_CONFIG_COMPLETE.
    [Fact]
    public void DownloadSuccessPassesLoadersThatSpellItDifferently()
    {
        string root = Path.Combine(Path.GetTempPath(), "messenger-tests-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "Resources", "Data"));
        File.WriteAllText(Path.Combine(root, "Resources", "Data", "KeyConfig.txt"), "ID,Num,Probability\nkey table\n2,3,0.5\n");
        File.WriteAllText(Path.Combine(root, "Resources", "Data", "BuyPowerConfig.txt"), "ID,Num,Give,Cost,Image\npower table\n2,60,10,30,power_2\n");
        EngineHost.Init(root, Path.Combine(root, "save"));

        List<object> heard = new List<object>();
        Callback<object> onConfigComplete = config => heard.Add(config);
        Messenger.AddListener<object>(onConfigComplete, SystemEventType.EN_CONFIG_COMPLETE);
        try
        {
            ISingleton<KeyConfigMgr>.Instance().LoadResource();
            ISingleton<BuyPowerConfigMgr>.Instance().LoadResource();
        }
        finally
        {
            Messenger.RemoveListener<object>(onConfigComplete, SystemEventType.EN_CONFIG_COMPLETE);
        }

        Assert.Contains(ISingleton<KeyConfigMgr>.Instance(), heard);
        Assert.Contains(ISingleton<BuyPowerConfigMgr>.Instance(), heard);
        Assert.Equal(3, ISingleton<KeyConfigMgr>.Instance().GetKeyConfigDict()[2].nNum);
    }
}
