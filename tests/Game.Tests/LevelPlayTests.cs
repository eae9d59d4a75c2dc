// Playing a level: loading it (the hero spawns on its spawn point, the battle HUD shows), walking, jumping (keyboard
// and HUD button), picking up a diamond, pausing, falling out of the level (a life lost, back at the spawn point or the
// checkpoint passed), dying (the lose screen) and reaching the end (the win screen, the level saved as passed).
using UnityEngine;
using Xunit;
using static TestGame;

public class LevelPlayTests
{
    // Level 1's layout (Prefabs/Level/Level1): spawn point at x 0 on ground whose top is y 0; its tutorial trigger
    // at x 100; a gap from x 300 to 450; the checkpoint (second spawn point) at x 700; the enemy at x 900 and the end
    // point at x 1500 (SceneConfig).
    const float GapStart = 300f;
    const float Checkpoint = 700f;
    const float EndPoint = 1500f;

    // The game started, level 1-1 entered with the call its button in the level list makes, and its tutorial popup
    // met and closed.
    static HeroObject StartLevelOne()
    {
        HeroObject hero = TestGame.EnterLevel(1, 1);
        TestGame.PassTutorial();
        return hero;
    }

    static Vector3 Position(HeroObject hero)
    {
        return hero.Obj.transform.position;
    }

    // Holds the key until the hero has died (at most 4 s), then waits out the death.
    static void WalkUntilDead(HeroObject hero, KeyCode key)
    {
        Input.SetKey(key, true);
        for (int i = 0; i < 120 && !hero.Player.BehaviorState.IsDead; i++)
            EngineHost.Frame();
        Input.SetKey(key, false);
        TestGame.Wait(hero.Player.BehaviorParameters.DeathTime + 0.5f);
    }

    // Holds Right, jumps the gap from its edge and runs on until the hero stands beyond x; Right stays held.
    static void RunOverTheGapTo(HeroObject hero, float x)
    {
        Input.SetKey(KeyCode.RightArrow, true);
        for (int i = 0; i < 120 && Position(hero).x < GapStart - 60f; i++)
            EngineHost.Frame();
        TestGame.Key(KeyCode.Space);
        for (int i = 0; i < 120 && !(hero.Controller.State.IsGrounded && Position(hero).x > x); i++)
            EngineHost.Frame();
    }

    [Fact]
    public void LoadingLevelOnePutsTheHeroOnItsSpawnPointWithTheBattleHud()
    {
        HeroObject hero = TestGame.EnterLevel(1, 1);

        Assert.Equal(1001, hero.Model.Id);
        Assert.True(hero.Obj.activeInHierarchy);
        Assert.Equal(0f, Position(hero).x, 1);
        Assert.Equal(0f, Position(hero).y, 1);
        Assert.True(hero.Controller.State.IsGrounded);
        Assert.Contains("window prefab_ui_battle_panel", TestGame.Screen());
        Assert.Equal("×3", Label("TopLeft/Blood"));
        Assert.Equal("battle_hero_1001", GameScene.FindActive("TopLeft/HeroHead").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void HoldingRightWalksTheHeroAlongTheGroundAndReleasingStopsIt()
    {
        HeroObject hero = StartLevelOne();

        Input.SetKey(KeyCode.RightArrow, true);
        TestGame.Wait(0.5f);
        Input.SetKey(KeyCode.RightArrow, false);
        TestGame.Wait(0.2f);
        float stoppedAt = Position(hero).x;
        TestGame.Wait(0.5f);

        Assert.InRange(stoppedAt, 100f, GapStart);
        Assert.Equal(stoppedAt, Position(hero).x, 1);
        Assert.Equal(0f, Position(hero).y, 1);
        Assert.True(hero.Controller.State.IsGrounded);
        Assert.True(hero.Obj.transform.localScale.x > 0f);
    }

    [Fact]
    public void SpaceMakesTheHeroJumpAndLandAgain()
    {
        HeroObject hero = StartLevelOne();

        TestGame.Key(KeyCode.Space);
        float highest = 0f;
        for (int i = 0; i < 60; i++)
        {
            EngineHost.Frame();
            highest = Mathf.Max(highest, Position(hero).y);
        }

        Assert.InRange(highest, 200f, 300f);
        Assert.Equal(0f, Position(hero).y, 1);
        Assert.True(hero.Controller.State.IsGrounded);
    }

    [Fact]
    public void TheHudJumpButtonJumpsAndItsPauseButtonPausesTheLevel()
    {
        HeroObject hero = StartLevelOne();

        TestGame.Click("BottomRight/Jump");
        TestGame.Wait(0.3f);
        Assert.True(Position(hero).y > 100f);
        TestGame.Wait(1f);
        Assert.True(hero.Controller.State.IsGrounded);

        TestGame.Click("TopRight/Pause");
        Assert.Contains("window PausePanel", TestGame.Screen());
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void FallingIntoTheGapCostsALifeAndRespawnsTheHero()
    {
        HeroObject hero = StartLevelOne();

        WalkUntilDead(hero, KeyCode.RightArrow);

        Assert.Equal(2, ISingleton<GameDataManager>.Instance().GetBlood());
        Assert.Equal("×2", Label("TopLeft/Blood"));
        Assert.False(hero.Player.BehaviorState.IsDead);
        Assert.Equal(0f, Position(hero).x, 1);
        Assert.Equal(0f, Position(hero).y, 1);
        Assert.False(ResultShown());
    }

    [Fact]
    public void FallingAfterTheCheckpointRespawnsTheHeroAtTheCheckpoint()
    {
        HeroObject hero = StartLevelOne();

        // Over the gap and on to the checkpoint, then back left into the gap.
        RunOverTheGapTo(hero, Checkpoint - 100f);
        Input.SetKey(KeyCode.RightArrow, false);
        WalkUntilDead(hero, KeyCode.LeftArrow);

        Assert.Equal(2, ISingleton<GameDataManager>.Instance().GetBlood());
        Assert.Equal(Checkpoint, Position(hero).x, 1);
        Assert.Equal(0f, Position(hero).y, 1);
        Assert.False(hero.Player.BehaviorState.IsDead);
    }

    // The diamond after the gap (x 800, y 150, 10 points) flies up when the hero jumps into it on the run, and counts
    // once.
    [Fact]
    public void ADiamondJumpedIntoOnTheRunCountsOnce()
    {
        HeroObject hero = StartLevelOne();

        RunOverTheGapTo(hero, Checkpoint + 40f);
        int score = ISingleton<GameDataManager>.Instance().GetScore();
        TestGame.Key(KeyCode.Space);
        Input.SetKey(KeyCode.RightArrow, false);
        TestGame.Wait(1.5f);

        Assert.Equal(score + 10, ISingleton<GameDataManager>.Instance().GetScore());
    }

    [Fact]
    public void LosingTheLastLifeShowsTheLoseScreen()
    {
        HeroObject hero = StartLevelOne();

        for (int i = 0; i < 3 && !ResultShown(); i++)
            WalkUntilDead(hero, KeyCode.RightArrow);

        Assert.Equal(0, ISingleton<GameDataManager>.Instance().GetBlood());
        Assert.True(ResultShown());
        Assert.False(ISingleton<ResultPanelMgr>.Instance().Win);
        Assert.False(ISingleton<UserInfoMgr>.Instance().GetLevelPassed(1));
    }

    [Fact]
    public void ReachingTheEndPointWinsTheLevel()
    {
        HeroObject hero = StartLevelOne();

        // Right all the way, hopping from the gap's edge over the gap and the enemy, then walking into the end point
        // (its chest drops and opens, then the result screen shows).
        TestGame.RunRight(ResultShown, 20f, EndPoint - 300f);
        TestGame.Wait(1f);

        Assert.True(ResultShown());
        Assert.True(ISingleton<ResultPanelMgr>.Instance().Win);
        Assert.True(ISingleton<UserInfoMgr>.Instance().GetLevelPassed(1));
        Assert.DoesNotContain("window prefab_ui_battle_panel", TestGame.Screen());
    }
}
