// Guidance and story: the in-level tutorial popup, the menu tutorial, the intro cut scenes, the story dialogue at a
// level's start or on a trigger in it (level 1-3), the story animation and text tip (with its dial gate) that level
// 1-2's events show, and leaving the game with Back/Escape.
using UnityEngine;
using Xunit;
using static TestGame;

public class GuideTests
{
    static float X
    {
        get { return Data.Hero.Obj.transform.position.x; }
    }

    // Level 1-2 entered and its opening dialogue read.
    static void EnterLevelTwo()
    {
        TestGame.EnterLevel(1, 2, TestGame.Team);
        TestGame.Click("btnNext");
        TestGame.Click("btnNext");
    }

    // Level 1-1's first trigger (x 100) opens the move-and-jump tutorial; chapter 1 holds one for each kind, in order.
    [Fact]
    public void WalkingIntoATutorialTriggerPausesTheLevelUntilContinue()
    {
        TestGame.EnterLevel(1, 1);
        Input.SetKey(KeyCode.RightArrow, true);
        Assert.True(TestGame.Until(() => Data.IsPauseGame, 1f));
        float x = X;
        TestGame.Wait(0.5f);
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.Equal(x, X);
        Assert.True(User.GetNewbieGuideIDState(1));
        Assert.NotNull(GameScene.FindActive("NewbieGuidePanel(Clone)/Widget/MoveAndJump"));
        Assert.Null(GameScene.FindActive("NewbieGuidePanel(Clone)/Widget/Rope"));

        TestGame.Click("btnContinue");
        TestGame.Wait(0.5f);
        Assert.False(Data.IsPauseGame);
        Assert.DoesNotContain("window NewbieGuidePanel(Clone)", TestGame.Screen());
    }

    static bool GuideStep(int n)
    {
        return GameScene.FindActive("NewbieGuideUIPanel(Clone)/Widget/NewbieGuideUI" + n) != null;
    }

    // The tutorial's hero step: the hero tab opens the hero screen at that step, the hero of the class tab is put in
    // its slot, and the level tab goes back to the map.
    static void UseHeroAsGuided(int step, string classTab, int heroId, int slot)
    {
        TestGame.Click("togSelectHero");
        TestGame.Wait(1f);
        Assert.Contains("window SelectHeroPanel(Clone)", TestGame.Screen());
        Assert.True(GuideStep(step));
        TestGame.Click(classTab);
        TestGame.Wait(1f);
        TestGame.Click("H_" + heroId);
        TestGame.Click("H_" + heroId + "/btnUse");
        Assert.Equal(heroId, User.GetUsingHeroArray()[slot]);
        TestGame.Click("togSelectLevel");
        TestGame.Wait(2f);
    }

    // Level 1 passed: the tutorial leads to the archer, level 2, then (level 2 won in the same run) to the mage. The
    // menu bar's tabs it lends to its window work again once a level is entered. Back to the title closes it.
    [Fact]
    public void TheMenuTutorialLeadsToTheArcherThenTheMageInOneRun()
    {
        TestGame.Boot();
        User.SetLevelData(1, 3);
        TestGame.Click("LoginRewardPanel(Clone)/btnClose");
        TestGame.OpenBook();
        Assert.True(GuideStep(3));
        TestGame.Click("MainMenuPanel(Clone)/Widget/Top/btnBack");
        TestGame.Wait(4f);
        Assert.Contains("window MainScenePanel(Clone)", TestGame.Screen());
        Assert.DoesNotContain("window NewbieGuideUIPanel(Clone)", TestGame.Screen());
        TestGame.Click("btnStart");
        TestGame.Wait(3f);

        Assert.True(GuideStep(3));
        UseHeroAsGuided(4, "ToggleRemote", 1002, 1);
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
        UseHeroAsGuided(10, "ToggleSpell", 1003, 2);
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
        TestGame.OpenBook();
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

    // Level 1-2, from its start: the tip (trigger at x 80) tells the hero to jump at the dial (x 180) over the gate
    // (x 240); three jumps turn the dial 90 degrees, then 90 more, then find it in its right place and the gate goes.
    // Past it (x 280) the tip hides.
    [Fact]
    public void ALevelsTextTipGuidesTheHeroThroughTheDialGateAndHidesBeyondIt()
    {
        EnterLevelTwo();
        Transform dial = GameScene.FindActive("DialGate/Dial").transform;
        Input.SetKey(KeyCode.RightArrow, true);
        Assert.True(TestGame.Until(() => X > 190f && Data.Hero.Controller.Speed.x == 0f, 2f));
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.Contains("labTips label=\"跳起来顶三次上面的转盘\"", TestGame.Screen());
        Assert.NotNull(GameScene.FindActive("TextTipsPanel(Clone)/btnClose"));
        foreach (float angle in new[] { 90f, 180f })
        {
            TestGame.Key(KeyCode.Space);
            Assert.True(TestGame.Until(() => Data.Hero.Controller.State.IsGrounded, 2f));
            Assert.Equal(angle, dial.localEulerAngles.z, 1);
        }
        Assert.NotNull(GameScene.FindActive("DialGate"));
        TestGame.Key(KeyCode.Space);
        TestGame.Wait(0.5f);
        Assert.Null(GameScene.FindActive("DialGate"));

        Assert.True(TestGame.RunRight(() => X > 270f, 2f));
        TestGame.Wait(0.5f);
        Assert.DoesNotContain("window TextTipsPanel(Clone)", TestGame.Screen());
    }

    // Level 1-2: the trigger past the gap (x 520) plays a story animation; the wall behind it (x 600) goes when the
    // animation has played out.
    [Fact]
    public void AStoryAnimationPlaysOutThenTheLevelsWaitingEventGoesOn()
    {
        EnterLevelTwo();
        Assert.True(TestGame.RunRight(() => GameScene.FindActive("StoryAnimPanel(Clone)") != null, 6f));
        Assert.NotNull(GameScene.FindActive("StoryAnimPanel(Clone)/StoryAnim0"));
        Assert.Null(GameScene.FindActive("StoryAnimPanel(Clone)/StoryAnim1"));
        Assert.False(TestGame.RunRight(() => X > 600f, 2f));
        Assert.NotNull(GameScene.FindActive("StoryWall"));

        TestGame.Wait(1.5f);
        Assert.DoesNotContain("window StoryAnimPanel(Clone)", TestGame.Screen());
        Assert.Null(GameScene.FindActive("StoryWall"));
        Assert.True(TestGame.RunRight(() => X > 600f, 1f));
    }

    // Level 1-3: a story trigger past its puzzles (x 1300) opens its dialogue (DialogueConfig's lines for 103) mid-level.
    [Fact]
    public void AStoryTriggerInTheLevelOpensItsDialogue()
    {
        TestGame.EnterLevel(1, 3, TestGame.Team);
        Assert.True(TestGame.RunRight(() => GameScene.FindActive("StoryUIPanel(Clone)") != null, 20f));
        Assert.InRange(X, 1200f, 1300f);
        Assert.Contains("labName label=\"小红帽\"", TestGame.Screen());
        Assert.Contains("终点就在前面", TestGame.Screen());
        Assert.Equal(0f, Time.timeScale);
        TestGame.Click("btnNext");
        Assert.Contains("window prefab_ui_battle_panel(Clone)", TestGame.Screen());
        Assert.Equal(1f, Time.timeScale);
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
