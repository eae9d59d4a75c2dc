// Playing a level: loading it (the hero spawns on its spawn point, the battle HUD shows), walking, jumping (keyboard
// and HUD button), pausing, falling out of the level (a life lost, back at the spawn point or the checkpoint passed),
// dying (the lose screen) and reaching the end (the win screen, the level saved as passed). The scene is the host's
// (GameScene.Build).
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelPlayTests
{
    // Level 1's layout (Prefabs/Level/Level1): spawn point at x 0 on ground whose top is y 0; a gap from x 300 to
    // 450; the checkpoint (second spawn point) at x 700; the enemy at x 900 and the end point at x 1500 (SceneConfig).
    const float GapStart = 300f;
    const float Checkpoint = 700f;
    const float EndPoint = 1500f;

    // Every game singleton made anew, as at a program start.
    static void FreshSingletons()
    {
        foreach (Type type in typeof(GameControl).Assembly.GetTypes())
        {
            Type baseType = type.BaseType;
            if (!type.IsGenericType && baseType != null && baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(ISingleton<>))
                baseType.GetMethod("Destroy").Invoke(null, null);
        }
    }

    // The game started and past its loading, then level 1-1 entered as its button in the level list does.
    static HeroObject StartLevelOne()
    {
        FreshSingletons();
        string save = Path.Combine(Path.GetTempPath(), "level-play-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(save);
        GameScene.Build(save, LanguageType.Chinese);
        EngineHost.Run(6f);
        ISingleton<GameControl>.Instance().LoadLevel(1, 1);
        EngineHost.Run(2f);
        return ISingleton<GameDataManager>.Instance().Hero;
    }

    // Leaving the level as the pause panel's Exit does (between frames: the next test's engine start clears the rest).
    static void LeaveLevel()
    {
        Input.SetKey(KeyCode.RightArrow, false);
        ISingleton<GameControl>.Instance().EndGame();
    }

    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineHost.Frame();
        Input.SetKey(key, false);
        EngineHost.Frame();
    }

    static Vector3 Position(HeroObject hero)
    {
        return hero.Obj.transform.position;
    }

    static string Blood()
    {
        return GameScene.FindActive("TopLeft/Blood").GetComponent<UILabel>().text;
    }

    // Walks right from the spawn point into the gap and waits until the hero is back on the spawn point.
    static void FallIntoTheGap(HeroObject hero)
    {
        Input.SetKey(KeyCode.RightArrow, true);
        for (int i = 0; i < 120 && !hero.Player.BehaviorState.IsDead; i++)
            EngineHost.Frame();
        Input.SetKey(KeyCode.RightArrow, false);
        EngineHost.Run(hero.Player.BehaviorParameters.DeathTime + 0.5f);
    }

    [Fact]
    public void LoadingLevelOnePutsTheHeroOnItsSpawnPointWithTheBattleHud()
    {
        HeroObject hero = StartLevelOne();
        try
        {
            Assert.NotNull(hero);
            Assert.Equal(1001, hero.Model.Id);
            Assert.True(hero.Obj.activeInHierarchy);
            Assert.Equal(0f, Position(hero).x, 1);
            Assert.Equal(0f, Position(hero).y, 1);
            Assert.True(hero.Controller.State.IsGrounded);
            Assert.NotNull(GameScene.FindActive("prefab_ui_battle_panel(Clone)"));
            Assert.Equal("×3", Blood());
            Assert.Equal("battle_hero_1001", GameScene.FindActive("TopLeft/HeroHead").GetComponent<UISprite>().spriteName);
        }
        finally
        {
            LeaveLevel();
        }
    }

    [Fact]
    public void HoldingRightWalksTheHeroAlongTheGroundAndReleasingStopsIt()
    {
        HeroObject hero = StartLevelOne();
        try
        {
            Input.SetKey(KeyCode.RightArrow, true);
            EngineHost.Run(0.5f);
            Input.SetKey(KeyCode.RightArrow, false);
            EngineHost.Run(0.2f);
            float stoppedAt = Position(hero).x;
            EngineHost.Run(0.5f);

            Assert.InRange(stoppedAt, 100f, GapStart);
            Assert.Equal(stoppedAt, Position(hero).x, 1);
            Assert.Equal(0f, Position(hero).y, 1);
            Assert.True(hero.Controller.State.IsGrounded);
            Assert.True(hero.Obj.transform.localScale.x > 0f);
        }
        finally
        {
            LeaveLevel();
        }
    }

    [Fact]
    public void SpaceMakesTheHeroJumpAndLandAgain()
    {
        HeroObject hero = StartLevelOne();
        try
        {
            Press(KeyCode.Space);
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
        finally
        {
            LeaveLevel();
        }
    }

    [Fact]
    public void TheHudJumpButtonJumpsAndItsPauseButtonPausesTheLevel()
    {
        HeroObject hero = StartLevelOne();
        try
        {
            UICamera.Click(GameScene.FindActive("BottomRight/Jump"));
            EngineHost.Run(0.3f);
            Assert.True(Position(hero).y > 100f);
            EngineHost.Run(1f);
            Assert.True(hero.Controller.State.IsGrounded);

            UICamera.Click(GameScene.FindActive("TopRight/Pause"));
            EngineHost.Frame();
            Assert.NotNull(GameScene.FindActive("PausePanel(Clone)"));
            Assert.Equal(0f, Time.timeScale);
        }
        finally
        {
            Time.timeScale = 1f;
            LeaveLevel();
        }
    }

    [Fact]
    public void FallingIntoTheGapCostsALifeAndRespawnsTheHero()
    {
        HeroObject hero = StartLevelOne();
        try
        {
            FallIntoTheGap(hero);

            Assert.Equal(2, ISingleton<GameDataManager>.Instance().GetBlood());
            Assert.Equal("×2", Blood());
            Assert.False(hero.Player.BehaviorState.IsDead);
            Assert.Equal(0f, Position(hero).x, 1);
            Assert.Equal(0f, Position(hero).y, 1);
            Assert.Null(GameScene.FindActive("ResultPanel(Clone)"));
        }
        finally
        {
            LeaveLevel();
        }
    }

    [Fact]
    public void FallingAfterTheCheckpointRespawnsTheHeroAtTheCheckpoint()
    {
        HeroObject hero = StartLevelOne();
        try
        {
            // Over the gap, on to the checkpoint, then back left into the gap.
            Input.SetKey(KeyCode.RightArrow, true);
            for (int i = 0; i < 120 && Position(hero).x < GapStart - 60f; i++)
                EngineHost.Frame();
            Press(KeyCode.Space);
            for (int i = 0; i < 120 && !(hero.Controller.State.IsGrounded && Position(hero).x > Checkpoint - 100f); i++)
                EngineHost.Frame();
            Input.SetKey(KeyCode.RightArrow, false);
            Input.SetKey(KeyCode.LeftArrow, true);
            for (int i = 0; i < 120 && !hero.Player.BehaviorState.IsDead; i++)
                EngineHost.Frame();
            Input.SetKey(KeyCode.LeftArrow, false);
            EngineHost.Run(hero.Player.BehaviorParameters.DeathTime + 0.5f);

            Assert.Equal(2, ISingleton<GameDataManager>.Instance().GetBlood());
            Assert.Equal(Checkpoint, Position(hero).x, 1);
            Assert.Equal(0f, Position(hero).y, 1);
            Assert.False(hero.Player.BehaviorState.IsDead);
        }
        finally
        {
            Input.SetKey(KeyCode.LeftArrow, false);
            LeaveLevel();
        }
    }

    [Fact]
    public void LosingTheLastLifeShowsTheLoseScreen()
    {
        HeroObject hero = StartLevelOne();
        try
        {
            for (int i = 0; i < 3 && GameScene.FindActive("ResultPanel(Clone)") == null; i++)
                FallIntoTheGap(hero);

            Assert.Equal(0, ISingleton<GameDataManager>.Instance().GetBlood());
            Assert.NotNull(GameScene.FindActive("ResultPanel(Clone)"));
            Assert.False(ISingleton<ResultPanelMgr>.Instance().Win);
            Assert.False(ISingleton<UserInfoMgr>.Instance().GetLevelPassed(1));
        }
        finally
        {
            LeaveLevel();
        }
    }

    [Fact]
    public void ReachingTheEndPointWinsTheLevel()
    {
        HeroObject hero = StartLevelOne();
        try
        {
            // Right all the way, hopping from the gap's edge over the gap and the enemy, then walking into the end point.
            Input.SetKey(KeyCode.RightArrow, true);
            for (int i = 0; i < 600 && GameScene.FindActive("ResultPanel(Clone)") == null; i++)
            {
                float x = Position(hero).x;
                if (hero.Controller.State.IsGrounded && x > GapStart - 80f && x < EndPoint - 300f)
                    Press(KeyCode.Space);
                else
                    EngineHost.Frame();
            }
            Input.SetKey(KeyCode.RightArrow, false);
            EngineHost.Run(1f);

            Assert.NotNull(GameScene.FindActive("ResultPanel(Clone)"));
            Assert.True(ISingleton<ResultPanelMgr>.Instance().Win);
            Assert.True(ISingleton<UserInfoMgr>.Instance().GetLevelPassed(1));
            Assert.Null(GameScene.FindActive("prefab_ui_battle_panel(Clone)"));
        }
        finally
        {
            LeaveLevel();
        }
    }
}
