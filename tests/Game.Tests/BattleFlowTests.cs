// The flow around playing a level, as a player drives it: the battle HUD (lives, score, stars, prop counts), the magnet
// and invincible props, pausing (continue, restart, quit to the map), the result screens (win with its saved progress
// and the boss level a fifth level opens, lose with revive, restart and exit), the trial level from the hero screen,
// the bonus room behind a portal, the camera following the hero and a level's tutorial trigger on the HUD buttons.
using UnityEngine;
using Xunit;
using static TestGame;

public class BattleFlowTests
{
    // Level 1 (and its copies 2-10): ground to x 300, a gap to 450, the enemy at x 900, the end point at x 1500 and
    // the chest at 1650; level 1 opens with its tutorial popup (x 100), closed before the play. Level 4 also has the
    // HUD tutorial trigger at x 100, the portal to bonus room 101 at x 1300 and a background scrolling at half the
    // camera's pace.
    const float EndPoint = 1500f;

    // The game started to its title, then the level entered as the level map's node does.
    static void Enter(int nLevel)
    {
        TestGame.EnterLevel(1, nLevel);
        if (nLevel == 1)
            TestGame.PassTutorial();
    }

    static float X
    {
        get { return Hero.Obj.transform.position.x; }
    }

    // Right, hopping from the gap's edge over the gap and the enemy, until the hero has passed x (or the result
    // screen shows).
    static void RunRightTo(float x)
    {
        TestGame.RunRight(() => X >= x || ResultShown(), 20f, EndPoint - 300f);
        TestGame.Wait(1f);
    }

    static void Lose()
    {
        for (int i = 0; i < 3 && !ResultShown(); i++)
        {
            Input.SetKey(KeyCode.RightArrow, true);
            for (int j = 0; j < 120 && !Hero.Player.BehaviorState.IsDead; j++)
                EngineHost.Frame();
            Input.SetKey(KeyCode.RightArrow, false);
            TestGame.Wait(Hero.Player.BehaviorParameters.DeathTime + 0.5f);
        }
        Assert.Contains("window ResultPanel(Clone)", TestGame.Screen());
    }

    [Fact]
    public void TheHudShowsLivesScoreStarsAndPropsAndKeepsThemCurrent()
    {
        TestGame.Boot();
        User.GetPropInfo((int)PropType.kMagnet).nNum = 2;
        ISingleton<GameControl>.Instance().LoadLevel(1, 1);
        TestGame.Wait(2f);
        TestGame.PassTutorial();

        Assert.Equal("×3", Label("TopLeft/Blood"));
        Assert.Equal("0", Label("TopRight/Score"));
        Assert.Null(GameScene.FindActive("TopRight/Stars/Star1"));
        Assert.Equal("2", Label("Props/BtnMagnet/Num"));
        Assert.Equal("0", Label("Props/BtnInvincible/Num"));
        Assert.False(GameScene.FindActive("Props/BtnInvincible").GetComponent<UIButton>().isEnabled);

        // Over the gap the star and the diamond on the way are picked up.
        RunRightTo(1000f);
        TestGame.Wait(2f);
        Assert.True(Data.Star >= 1);
        Assert.True(Data.GetScore() > 0);
        Assert.Equal(Data.GetScore().ToString(), Label("TopRight/Score"));
        Assert.NotNull(GameScene.FindActive("TopRight/Stars/Star" + Data.Star));
    }

    [Fact]
    public void PauseStopsTheLevelContinueResumesRestartReplaysItAndExitGoesToTheMap()
    {
        Enter(1);
        int nPower = User.Power;
        RunRightTo(200f);

        TestGame.Click("TopRight/Pause");
        Assert.Equal(0f, Time.timeScale);
        TestGame.Click("btnContinue");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("window PausePanel(Clone)", TestGame.Screen());

        TestGame.Click("TopRight/Pause");
        TestGame.Click("btnRestart");
        TestGame.Wait(4f);
        Assert.Equal(nPower - 1, User.Power);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("window PausePanel(Clone)", TestGame.Screen());
        Assert.Contains("window prefab_ui_battle_panel(Clone)", TestGame.Screen());
        Assert.Equal(0f, X, 1);
        Assert.Equal("×3", Label("TopLeft/Blood"));

        TestGame.Click("TopRight/Pause");
        TestGame.Click("btnExit");
        TestGame.Wait(4f);
        string screen = TestGame.Screen();
        Assert.DoesNotContain("window PausePanel(Clone)", screen);
        Assert.DoesNotContain("window prefab_ui_battle_panel(Clone)", screen);
        Assert.Contains("window SelectLevelPanel(Clone)", screen);
        Assert.Null(Hero);
        Assert.Equal(nPower - 1, User.Power);
    }
    [Fact]
    public void TheMagnetAndInvincibleButtonsSpendAPropAndAreRefusedWithoutOne()
    {
        TestGame.Boot();
        User.GetPropInfo((int)PropType.kMagnet).nNum = 1;
        ISingleton<GameControl>.Instance().LoadLevel(1, 1);
        TestGame.Wait(2f);

        TestGame.Click("Props/BtnMagnet");
        Assert.True(Hero.Player.BehaviorState.IsCanMagnet);
        Assert.True(Hero.Obj.transform.Find("Magnet").GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(0, User.GetPropInfo((int)PropType.kMagnet).nNum);
        Assert.Equal("0", Label("Props/BtnMagnet/Num"));
        Assert.False(GameScene.FindActive("Props/BtnMagnet").GetComponent<UIButton>().isEnabled);
        TestGame.Wait(5.5f);
        Assert.False(Hero.Player.BehaviorState.IsCanMagnet);

        // None left: the buttons take no press.
        TestGame.Click("Props/BtnMagnet");
        TestGame.Click("Props/BtnInvincible");
        Assert.False(Hero.Player.BehaviorState.IsCanMagnet);
        Assert.False(Hero.Player.BehaviorState.IsInvincible);
        Assert.Equal(0, User.GetPropInfo((int)PropType.kInvincible).nNum);
    }

    [Fact]
    public void WinningShowsTheResultSavesTheLevelAndContinueGoesToTheMap()
    {
        Enter(1);
        RunRightTo(EndPoint + 300f);
        TestGame.Wait(2f);

        ResultPanelMgr result = ISingleton<ResultPanelMgr>.Instance();
        Assert.True(result.Win);
        Assert.NotNull(GameScene.FindActive("ResultPanel(Clone)/goWin"));
        Assert.Null(GameScene.FindActive("ResultPanel(Clone)/goLose"));
        Assert.Null(GameScene.FindActive("btnNextLevel"));
        Assert.True(result.Star >= 1);
        Assert.NotNull(GameScene.FindActive("goWin/Star" + result.Star));
        Assert.True(User.GetLevelPassed(1));
        // The archer it gives is a second hero: "own 2 heroes" can be claimed.
        Assert.Equal(AchievementGetType.kCanGet, User.GetAchievementState(13));
        Assert.Equal(result.Star, User.GetLevelStar(1));
        Assert.Equal(result.Score, User.GetBestScore(1));
        // The level's chest score is added to what was picked up.
        Assert.Equal((result.Score + ISingleton<ChestNormalConfigMgr>.Instance().GetScoreByLevelID(1)).ToString(), Label("goWin/labScore"));

        // The level goes at the end of the click's frame: nothing of it runs on without its hero.
        string log = TestGame.Log(() =>
        {
            TestGame.Click("goWin/btnContinue");
            TestGame.Wait(2f);
        });
        Assert.DoesNotContain("Exception", log);
        string screen = TestGame.Screen();
        Assert.DoesNotContain("window ResultPanel(Clone)", screen);
        Assert.Contains("window SelectLevelPanel(Clone)", screen);
        Assert.Null(Hero);
    }

    // Winning a fifth level opens a boss level: 3-5 (level 15, laid out as level 1) opens the third, which a key enters.
    [Fact]
    public void WinningTheLastLevelOfChapterThreeOpensItsBossLevel()
    {
        TestGame.Boot();
        PassLevelsUpTo(14);
        User.SetChapterState(3, true);
        User.Key = 1;
        ISingleton<GameControl>.Instance().LoadLevel(3, 15);
        TestGame.Wait(2f);
        RunRightTo(EndPoint + 300f);
        TestGame.Wait(2f);
        Assert.True(ISingleton<ResultPanelMgr>.Instance().Win);
        // Its chest adds 1500.
        Assert.Equal((ISingleton<ResultPanelMgr>.Instance().Score + 1500).ToString(), Label("goWin/labScore"));

        TestGame.Click("goWin/btnContinue");
        TestGame.Wait(2f);
        TestGame.Click("toggleBattle");
        Assert.Contains("Boss203 [button]", TestGame.Screen());
        TestGame.Click("Boss203");
        TestGame.Wait(1f);
        Assert.Equal(0, User.Key);
        Assert.Equal(203, User.CurrLevelID);
        Assert.DoesNotContain("window SelectLevelPanel", TestGame.Screen());
    }

    [Fact]
    public void RestartOnTheResultScreenPlaysTheSameLevelAgainForAPower()
    {
        Enter(1);
        int nPower = User.Power;
        RunRightTo(EndPoint + 300f);
        TestGame.Wait(2f);
        Assert.True(ISingleton<ResultPanelMgr>.Instance().Win);

        TestGame.Click("ResultPanel(Clone)/btnRestart");
        TestGame.Wait(4f);
        string screen = TestGame.Screen();
        Assert.DoesNotContain("window ResultPanel(Clone)", screen);
        Assert.Contains("window prefab_ui_battle_panel(Clone)", screen);
        Assert.Equal(nPower - 1, User.Power);
        Assert.Equal(1, User.CurrLevelID);
        Assert.Equal(0, Data.GetScore());
        Assert.Equal(0f, X, 1);
        Assert.Equal("0", Label("TopRight/Score"));
    }

    [Fact]
    public void LosingOffersReviveForDiamondsRefusedWithoutThemAndExitGoesToTheMap()
    {
        Enter(1);
        User.Diamond = 0;
        Lose();
        Assert.False(ISingleton<ResultPanelMgr>.Instance().Win);
        Assert.NotNull(GameScene.FindActive("ResultPanel(Clone)/goLose"));

        // No diamonds: the shop for diamonds opens instead.
        TestGame.Click("goLose/btnResurgence");
        Assert.Contains("window BuyDiamondPanel(Clone)", TestGame.Screen());
        Assert.Contains("window ResultPanel(Clone)", TestGame.Screen());
        TestGame.Click("BuyDiamondPanel(Clone)/btnClose");

        User.Diamond = 5;
        TestGame.Click("goLose/btnResurgence");
        TestGame.Wait(1f);
        string screen = TestGame.Screen();
        Assert.DoesNotContain("window ResultPanel(Clone)", screen);
        Assert.Contains("window prefab_ui_battle_panel(Clone)", screen);
        Assert.Equal(3, Data.GetBlood());
        Assert.Equal("×3", Label("TopLeft/Blood"));
        Assert.False(Hero.Player.BehaviorState.IsDead);
        Assert.Equal(0f, X, 1);

        Lose();
        TestGame.Click("goLose/btnExit");
        TestGame.Wait(2f);
        screen = TestGame.Screen();
        Assert.DoesNotContain("window ResultPanel(Clone)", screen);
        Assert.Contains("window SelectLevelPanel(Clone)", screen);
        Assert.Null(Hero);
    }

    // Without a revive prop the revive costs a diamond; the prop count stays at 0.
    [Fact]
    public void ReviveWithoutARevivePropTakesADiamond()
    {
        Enter(1);
        User.Diamond = 5;
        Lose();
        TestGame.Click("goLose/btnResurgence");
        TestGame.Wait(1f);
        Assert.DoesNotContain("window ResultPanel(Clone)", TestGame.Screen());
        Assert.Equal(4, User.Diamond);
        Assert.Equal(0, User.GetPropInfo((int)PropType.kRevive).nNum);
    }
    [Fact]
    public void TheHeroScreensTryButtonPlaysTheTrialLevelWithThatHeroAndSavesNothing()
    {
        TestGame.Boot();
        TestGame.Click("btnStart");
        TestGame.Wait(5f);
        TestGame.Click("togSelectHero");
        TestGame.Wait(1f);
        TestGame.Click("H_1004");
        TestGame.Click("H_1004/btnDemo");
        TestGame.Wait(3f);

        Assert.Contains("window prefab_ui_battle_panel(Clone)", TestGame.Screen());
        Assert.Equal(2001, User.CurrLevelID);
        Assert.Equal(1004, Hero.Model.Id);
        Assert.Equal("battle_hero_1004", GameScene.FindActive("TopLeft/HeroHead").GetComponent<UISprite>().spriteName);
        Assert.Null(GameScene.FindActive("BottomRight/Change"));

        // A restart of a trial costs no power.
        int nPower = User.Power;
        TestGame.Click("TopRight/Pause");
        TestGame.Click("btnRestart");
        TestGame.Wait(4f);
        Assert.Equal(nPower, User.Power);
        Assert.Equal(1004, Hero.Model.Id);

        RunRightTo(EndPoint + 300f);
        TestGame.Wait(2f);
        Assert.True(ISingleton<ResultPanelMgr>.Instance().Win);
        Assert.False(User.GetLevelPassed(2001));
        Assert.Equal(0, User.GetBestScore(2001));
    }

    // The diamonds in the bonus room (it lies v3Delta above the level).
    static int RoomDiamonds()
    {
        int n = 0;
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (t.gameObject.activeInHierarchy && t.name.StartsWith("Goods_Diamond") && t.position.y > 10000f)
                n++;
        }
        return n;
    }

    [Fact]
    public void ThePortalLeadsIntoTheTimedBonusRoomAndBackToWhereTheHeroLeft()
    {
        Enter(4);
        GameControl control = ISingleton<GameControl>.Instance();
        Assert.True(TestGame.RunRight(() => control.bInstance, 20f, EndPoint - 300f));
        float fLeftAt = X;
        // The room's goods come as asset bundles from StreamingAssets.
        string log = TestGame.Log(() => TestGame.Wait(3f));
        Assert.Contains("Name Goods_Diamond", log);
        Assert.DoesNotContain("下载出错", log);

        Assert.Equal(101, control.SceneData.id);
        Assert.Contains("window prefab_ui_battle_panel(Clone)", TestGame.Screen());
        Assert.Equal(control.v3Delta.y, Hero.Obj.transform.position.y, 0);
        Assert.Equal(0f, X, 0);
        int nTimer = int.Parse(Label("TopRight/Timer"));
        Assert.InRange(nTimer, 20, 29);
        // The drop-out carrier crossed both drop points: two diamonds fell in; walking picks the room's diamonds up.
        Assert.Equal(3 + 2, RoomDiamonds());
        int nScore = Data.GetScore();
        Input.SetKey(KeyCode.RightArrow, true);
        TestGame.Wait(1.5f);
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.True(Data.GetScore() > nScore);

        TestGame.Wait(nTimer + 2f);
        Assert.False(control.bInstance);
        Assert.Equal(4, control.SceneData.id);
        Assert.Equal(fLeftAt, X, 0);
        Assert.True(Hero.Obj.transform.position.y < 1000f);
        Assert.Null(GameScene.FindActive("Portal"));
        Assert.Null(GameScene.FindActive("TopRight/Timer"));
        Assert.Contains("window prefab_ui_battle_panel(Clone)", TestGame.Screen());
    }

    [Fact]
    public void TheBonusRoomsTimerStartsAtTheRoomsFullTimeAndRunsItOut()
    {
        Enter(4);
        GameControl control = ISingleton<GameControl>.Instance();
        Assert.True(TestGame.RunRight(() => control.bInstance, 20f, EndPoint - 300f));
        // Room 101 lasts 30 seconds (InstanceConfig): the timer shows 30 first and the room is left after 30, not 29.
        Assert.True(TestGame.Until(() => GameScene.FindActive("TopRight/Timer") != null, 1f));
        Assert.Equal("30", Label("TopRight/Timer"));
        TestGame.Wait(29.5f);
        Assert.True(control.bInstance);
    }

    [Fact]
    public void TheCameraFollowsTheHeroAndTheBackgroundScrollsBehind()
    {
        Enter(4);
        Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Transform background = GameScene.FindActive("Background").transform;
        float fCamera = camera.position.x;
        float fBackground = background.position.x;

        RunRightTo(1000f);
        TestGame.Wait(1f);
        Assert.InRange(camera.position.x, X - 50f, X + 50f);
        Assert.True(camera.position.x - fCamera > 150f, fCamera + " -> " + camera.position.x);
        Assert.Equal(fBackground - (camera.position.x - fCamera) * 0.5f, background.position.x, 0);
    }

    [Fact]
    public void ALevelsTutorialTriggerLeavesTheGuidedButtonsAndPressingOneEndsTheGuide()
    {
        Enter(4);
        Assert.NotNull(GameScene.FindActive("BottomRight/Attack"));
        Input.SetKey(KeyCode.RightArrow, true);
        for (int i = 0; i < 60 && X < 80f; i++)
            EngineHost.Frame();
        Input.SetKey(KeyCode.RightArrow, false);
        TestGame.Wait(1f);

        Assert.Null(GameScene.FindActive("BottomRight/Attack"));
        Assert.Null(GameScene.FindActive("BottomRight/Change"));
        Assert.NotNull(GameScene.FindActive("BottomLeft/ControlRight"));
        Assert.NotNull(GameScene.FindActive("BottomRight/Jump/Effect"));

        TestGame.Click("BottomRight/Jump");
        Assert.Null(GameScene.FindActive("BottomRight/Jump/Effect"));
    }
}
