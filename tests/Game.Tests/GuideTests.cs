// Guidance and story: the in-level tutorial popup, the menu tutorial, the intro cut scenes, the story dialogue at a
// level's start, the story animation and text tips a level's events show, and leaving the game with Back/Escape.
using UnityEngine;
using Xunit;

public class GuideTests
{
    static UserInfoMgr User
    {
        get { return ISingleton<UserInfoMgr>.Instance(); }
    }

    // Level 1 entered from its node on the level map.
    static Vector3 EnterLevelOne()
    {
        TestGame.OpenMenu();
        TestGame.Click("Level1");
        TestGame.Wait(4f);
        Assert.Contains("window prefab_ui_battle_panel(Clone)", TestGame.Screen());
        return ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position;
    }

    // An event executor of the level, as the level's data places it: on event id, it acts on target.
    static GameObject AddExecutor(int nID, GameObject target)
    {
        GameObject go = new GameObject("EventExecutor" + nID);
        EventExecutor executor = go.AddComponent<EventExecutor>();
        executor.eventExecutorID = nID;
        executor.target = target;
        return go;
    }

    // What a level's EventReceiver sends when its trigger fires.
    static void SendEvent(EventSendType type, int nID)
    {
        Messenger.Broadcast<EventSendType, int, object>(SystemEventType.EN_SEND_EVENT, type, nID, null);
        EngineHost.Frame();
    }

    [Fact]
    public void WalkingIntoATutorialTriggerPausesTheLevelUntilContinue()
    {
        Vector3 position = EnterLevelOne();
        GameObject trigger = new GameObject("NewbieGuide");
        trigger.transform.position = position;
        BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(200f, 200f);
        trigger.AddComponent<NewbieGuide>().NewbieGuideID = 1;
        TestGame.Wait(0.5f);

        Assert.True(User.GetNewbieGuideIDState(1));
        Assert.True(ISingleton<GameDataManager>.Instance().IsPauseGame);
        Assert.NotNull(GameScene.FindActive("NewbieGuidePanel(Clone)/Widget/MoveAndJump"));
        Assert.Null(GameScene.FindActive("NewbieGuidePanel(Clone)/Widget/Rope"));

        TestGame.Click("btnContinue");
        TestGame.Wait(0.5f);
        Assert.False(ISingleton<GameDataManager>.Instance().IsPauseGame);
        Assert.DoesNotContain("window NewbieGuidePanel(Clone)", TestGame.Screen());
    }

    static bool GuideStep(int n)
    {
        return GameScene.FindActive("NewbieGuideUIPanel(Clone)/Widget/NewbieGuideUI" + n) != null;
    }

    // Level 1 passed: the tutorial leads to the archer, level 2, then (level 2 won in the same run) to the mage. The
    // menu bar's tabs it lends to its window work again once a level is entered. Back to the title closes it.
    [Fact]
    public void TheMenuTutorialLeadsToTheArcherThenTheMageInOneRun()
    {
        TestGame.Boot();
        User.SetLevelData(1, 3);
        TestGame.Click("LoginRewardPanel(Clone)/btnClose");
        TestGame.Click("btnStart");
        TestGame.Wait(3f);
        Assert.True(GuideStep(3));
        TestGame.Click("MainMenuPanel(Clone)/Widget/Top/btnBack");
        TestGame.Wait(4f);
        Assert.Contains("window MainScenePanel(Clone)", TestGame.Screen());
        Assert.DoesNotContain("window NewbieGuideUIPanel(Clone)", TestGame.Screen());
        TestGame.Click("btnStart");
        TestGame.Wait(3f);

        Assert.True(GuideStep(3));
        TestGame.Click("togSelectHero");
        TestGame.Wait(1f);
        Assert.Contains("window SelectHeroPanel(Clone)", TestGame.Screen());
        Assert.True(GuideStep(4));
        TestGame.Click("ToggleRemote");
        TestGame.Wait(1f);
        TestGame.Click("H_1002");
        TestGame.Click("H_1002/btnUse");
        Assert.Equal(1002, User.GetUsingHeroArray()[1]);
        TestGame.Click("togSelectLevel");
        TestGame.Wait(2f);
        Assert.True(GuideStep(8));
        TestGame.Click("Level2");
        TestGame.Wait(4f);
        TestGame.Click("btnNext");
        TestGame.Click("btnNext");
        TestGame.Wait(0.5f);

        // Level 2 won, then back to the map as the pause panel's exit goes.
        User.SetLevelData(2, 3);
        TestGame.Click("TopRight/Pause");
        TestGame.Click("btnExit");
        TestGame.Wait(3f);
        Assert.True(GuideStep(9));
        TestGame.Click("togSelectHero");
        TestGame.Wait(1f);
        Assert.Contains("window SelectHeroPanel(Clone)", TestGame.Screen());
        Assert.True(GuideStep(10));
        TestGame.Click("ToggleSpell");
        TestGame.Wait(1f);
        TestGame.Click("H_1003");
        TestGame.Click("H_1003/btnUse");
        Assert.Equal(1003, User.GetUsingHeroArray()[2]);
        TestGame.Click("togSelectLevel");
        TestGame.Wait(2f);
        TestGame.Click("Level3");
        TestGame.Wait(4f);

        TestGame.Click("TopRight/Pause");
        TestGame.Click("btnExit");
        TestGame.Wait(3f);
        TestGame.Click("MainMenuPanel(Clone)/Widget/Bottom/togSelectHero");
        TestGame.Wait(1f);
        Assert.Contains("window SelectHeroPanel(Clone)", TestGame.Screen());
        TestGame.Click("ToggleRemote");
        TestGame.Wait(1f);
        Assert.NotNull(GameScene.FindActive("Grid/H_1005"));

    }

    // Only the SDK login panel (never opened) leads to the cut scenes, so they are opened as it would.
    [Fact]
    public void TappingThroughTheCutScenesEndsOnTheTitleScreen()
    {
        TestGame.Boot();
        ISingleton<CutScenesPanelMgr>.Instance().ShowCutScenesPanel();
        TestGame.Wait(1f);
        Assert.Contains("window CutScenesPanel(Clone)", TestGame.Screen());

        foreach (string page in new[] { "Page1", "Page2", "Page3" })
        {
            TestGame.Click(page);
            TestGame.Wait(1.2f);
            Assert.Null(GameScene.FindActive(page));
        }
        TestGame.Click("Page4");
        TestGame.Wait(2f);
        string screen = TestGame.Screen();
        Assert.DoesNotContain("window CutScenesPanel(Clone)", screen);
        Assert.Contains("window MainScenePanel(Clone)", screen);
    }

    // Level 1 passed and the archer Puss in Boots in use, as the menu tutorial leaves it before level 2.
    [Fact]
    public void LevelTwoStartsWithItsDialogueThenTheBattle()
    {
        TestGame.Boot();
        User.SetLevelData(1, 3);
        User.SetUsingHeroArray(new int[] { 1001, 1002, 1001 });
        TestGame.Click("LoginRewardPanel(Clone)/btnClose");
        TestGame.Click("btnStart");
        TestGame.Wait(3f);
        TestGame.Click("Level2");
        TestGame.Wait(4f);

        string screen = TestGame.Screen();
        Assert.Contains("window StoryUIPanel(Clone)", screen);
        Assert.Contains("labName label=\"匹诺曹\"", screen);
        Assert.Contains("前面就是黑森林了", screen);
        Assert.Equal(0f, Time.timeScale);

        TestGame.Click("btnNext");
        Assert.Contains("labName label=\"穿靴子的猫\"", TestGame.Screen());
        TestGame.Click("btnNext");
        TestGame.Wait(0.5f);
        screen = TestGame.Screen();
        Assert.DoesNotContain("window StoryUIPanel(Clone)", screen);
        Assert.Contains("window prefab_ui_battle_panel(Clone)", screen);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1002, ISingleton<GameDataManager>.Instance().Hero.Model.Id);
    }

    [Fact]
    public void AStoryAnimationPlaysOutThenTheLevelsWaitingEventGoesOn()
    {
        EnterLevelOne();
        GameObject door = new GameObject("Door");
        GameObject receiver = new GameObject("StoryAnimFinish");
        receiver.SetActive(false);
        EventReceiver onFinish = receiver.AddComponent<EventReceiver>();
        onFinish.eventReceiverType = EventReceiveType.StoryAnimFinish;
        onFinish.eventSendType = EventSendType.Hide;
        onFinish.eventExecutorID = 71;
        receiver.SetActive(true);
        AddExecutor(71, door);
        GameObject anim = new GameObject("StoryAnim");
        anim.AddComponent<ShowStoryAnim>().Type = (StoryAnimType)1;
        AddExecutor(72, anim);

        SendEvent(EventSendType.ShowStoryAnim, 72);
        Assert.Contains("window StoryAnimPanel(Clone)", TestGame.Screen());
        Assert.NotNull(GameScene.FindActive("StoryAnimPanel(Clone)/StoryAnim1"));
        Assert.Null(GameScene.FindActive("StoryAnimPanel(Clone)/StoryAnim0"));
        TestGame.Wait(1f);
        Assert.True(door.activeSelf);

        TestGame.Wait(2.5f);
        Assert.DoesNotContain("window StoryAnimPanel(Clone)", TestGame.Screen());
        Assert.False(door.activeSelf);
    }

    [Fact]
    public void ALevelsTextTipShowsUntilClosedOrHidden()
    {
        EnterLevelOne();
        GameObject tips = new GameObject("TextTips");
        ShowTextTips showTips = tips.AddComponent<ShowTextTips>();
        showTips.TextTipsContent = "推开石头";
        showTips.Positon = new Vector2(0f, 200f);
        AddExecutor(81, tips);

        SendEvent(EventSendType.ShowTextTips, 81);
        Assert.Contains("labTips label=\"推开石头\"", TestGame.Screen());
        TestGame.Click("TextTipsPanel(Clone)/btnClose");
        TestGame.Wait(0.5f);
        Assert.DoesNotContain("window TextTipsPanel(Clone)", TestGame.Screen());

        SendEvent(EventSendType.ShowTextTips, 81);
        Assert.Contains("window TextTipsPanel(Clone)", TestGame.Screen());
        SendEvent(EventSendType.HideTextTips, 81);
        TestGame.Wait(0.5f);
        Assert.DoesNotContain("window TextTipsPanel(Clone)", TestGame.Screen());
    }

    // The build's channel (Lenovo) has its own exit dialog: Back/Escape goes to it and the game quits when it answers.
    [Fact]
    public void EscapeLeavesThroughTheChannelsExitDialog()
    {
        TestGame.Boot();
        TestGame.Key(KeyCode.Escape);
        Assert.True(EngineHost.QuitRequested);
        Assert.DoesNotContain("window ExitPanel(Clone)", TestGame.Screen());
    }

    // On a channel without an exit dialog of its own (HuaWei) Back/Escape opens the game's: Cancel stays, OK quits.
    [Fact]
    public void TheGamesOwnExitDialogCancelsOrQuits()
    {
        TestGame.Boot(channel: "HuaWei");
        TestGame.Key(KeyCode.Escape);
        Assert.Contains("window ExitPanel(Clone)", TestGame.Screen());
        TestGame.Click("btnCancel");
        TestGame.Wait(0.5f);
        Assert.DoesNotContain("window ExitPanel(Clone)", TestGame.Screen());
        Assert.False(EngineHost.QuitRequested);

        TestGame.Key(KeyCode.Escape);
        TestGame.Click("btnOK");
        Assert.True(EngineHost.QuitRequested);
    }
}
