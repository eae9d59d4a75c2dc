// The objects placed in a level from SceneConfig's lists, met as a player meets them. Each level is entered as the level
// list does (GameControl.LoadLevel) and played with the keys (arrows, Space jump, F attack, Q change hero).
//   1-5: goods (diamond, star, key, save point, end point to the chest and the win), album and key pieces, a conveyor
//        belt and a teleporter; 2-1: a stone to push, a spring, the balloon mini-game; 2-2: crates, a bomb, a launcher;
//   2-3: a rope, a tree, a trap, a falling platform, a platform on a path (PathConfig); 2-4: the enemies, a falling rock,
//        a plate and its door; B-1 the bear, B-2 the witch and her crystals, B-3 the susliks (boss arena prefab Level201);
//   1-2: a spray and a dropper; 1-3: an achievement star on the ledge (both placed in the level prefabs).
// The layouts are those of Prefabs/Level/Level<n>: the spawn point at x 0 on ground whose top is y 0, a gap from x 300
// to 450, the second spawn point (the boss lock in the arenas) at x 600 or 700.
using System.Globalization;
using UnityEngine;
using Xunit;
using static TestGame;

public class LevelObjectTests
{
    static void Hold(KeyCode key, bool held)
    {
        Input.SetKey(key, held);
    }

    static float X(BaseObject o)
    {
        return o.Obj.transform.position.x;
    }

    static float Y(BaseObject o)
    {
        return o.Obj.transform.position.y;
    }


    static NatureObject Nature(int id, int nth = 0)
    {
        foreach (NatureObject no in ISingleton<GameObjectManager>.Instance().GetNatureList())
            if (no.natureModel.Id == id && nth-- == 0)
                return no;
        return null;
    }


    [Fact]
    public void EnemiesPatrolShootHurtTheHeroAndDieForScore()
    {
        HeroObject hero = TestGame.EnterLevel(2, 9);
        try
        {
            EnemyObject mushroom = ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(2);
            // It walks off to the right, turns at the gap's edge and comes back at the hero.
            // It walks off to the right and turns at the gap's edge (x 300), then comes back at the hero.
            Assert.True(TestGame.Until(() => mushroom.Obj.transform.localScale.x < 0f, 3f));
            Assert.InRange(X(mushroom), 240f, 300f);
            Assert.True(TestGame.Until(() => mushroom.Obj.transform.localScale.x < 0f && X(mushroom) - X(hero) < 110f, 6f));
            Assert.True(X(mushroom) < 300f);
            TestGame.Key(KeyCode.F);
            Assert.True(TestGame.Until(() => mushroom.IsDead, 1f));
            Assert.Equal(100, Data.GetScore());
            Assert.Equal("×3", Label("TopLeft/Blood"));
            Assert.True(TestGame.Until(() => !mushroom.Obj.activeSelf, 3f));

            // The shooter on the far side fires when it turns; its bullet flies back to the hero and costs a life.
            Assert.True(TestGame.Until(() => GameObject.Find("Bullet(Clone)") != null, 6f));
            Assert.True(TestGame.Until(() => Data.GetBlood() == 2, 6f));
            Assert.Equal("×2", Label("TopLeft/Blood"));
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    // The level entered with the game's root (and so the whole level and the hero) 1000 to the right.
    static void EnterShiftedLevel(int chapter, int level, int[] team = null)
    {
        TestGame.Boot();
        GameObject.Find("GameRoot").transform.position = new Vector3(1000f, 0f, 0f);
        if (team != null)
            ISingleton<UserInfoMgr>.Instance().SetUsingHeroArray(team);
        ISingleton<GameControl>.Instance().LoadLevel(chapter, level);
    }

    // The hero walks right until the boss with this id comes out.
    static EnemyObject WalkUntilTheBossComesOut(int id)
    {
        EngineHost.Run(2f);
        EnemyObject boss = ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(id);
        Hold(KeyCode.RightArrow, true);
        Assert.True(TestGame.Until(() => boss.Obj.activeSelf, 3f));
        Hold(KeyCode.RightArrow, false);
        return boss;
    }

    [Fact]
    public void EnemiesAndBossesKeepToTheirPlacesWhereverTheGameRootStands()
    {
        EnterShiftedLevel(2, 9);
        try
        {
            // The mushroom still walks its 100 from x 1150 before it turns.
            EnemyObject mushroom = null;
            Assert.True(TestGame.Until(() => (mushroom = ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(2)) != null
                && mushroom.Obj != null && mushroom.Obj.transform.localScale.x < 0f, 5f));
            Assert.InRange(X(mushroom), 1240f, 1300f);
        }
        finally
        {
            TestGame.LeaveLevel();
        }

        EnterShiftedLevel(7, 201);
        try
        {
            // The bear comes out where it was placed, at x 1900.
            EnemyObject bear = WalkUntilTheBossComesOut(1);
            EngineHost.Run(2f);
            Assert.Equal(1900f, X(bear), 1);
        }
        finally
        {
            TestGame.LeaveLevel();
        }

        EnterShiftedLevel(7, 202, new int[] { 1010, 1007, 1008 });
        int struck = 0;
        Callback<HeroObject> onKillHero = h => struck++;
        Messenger.AddListener<HeroObject>(onKillHero, SystemEventType.EN_KILL_HERO);
        try
        {
            // The witch is born at her place (x 1900), comes at the hero and strikes him with her wand.
            EnemyObject witch = WalkUntilTheBossComesOut(10);
            EngineHost.Frame();
            Assert.InRange(X(witch), 1900f, 1950f);
            Assert.True(TestGame.Until(() => struck > 0, 15f));
        }
        finally
        {
            Messenger.RemoveListener<HeroObject>(onKillHero, SystemEventType.EN_KILL_HERO);
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void WalkingPicksUpTheGoodsAndCollectiblesAndTheEndPointOpensTheChestToTheWin()
    {
        HeroObject hero = TestGame.EnterLevel(1, 5);
        try
        {
            Hold(KeyCode.RightArrow, true);
            TestGame.Until(() => X(hero) > 235f, 2f);
            Hold(KeyCode.RightArrow, false);
            // The diamond rises and spins before it counts; the star counts at once.
            EngineHost.Run(0.3f);
            Assert.Equal(1, Data.GetStar());
            foreach (string name in new[] { "Goods_Star(Clone)/Main", "Goods_Key(Clone)", "Goods_CheckPoint(Clone)", "Goods_EndPoint(Clone)", "Nature_KeyPiece(Clone)" })
                Assert.Null(GameScene.FindActive(name));
            Assert.NotNull(GameScene.FindActive("Goods_Star(Clone)/Pick"));
            Assert.True(TestGame.Until(() => Data.GetScore() == 110, 2f));
            Assert.Null(GameScene.FindActive("Goods_Diamond(Clone)"));

            // The end point dropped the level's chest; it opens and the win screen follows.
            Assert.True(TestGame.Until(() => GameScene.FindActive("ResultPanel(Clone)") != null, 4f));
            Assert.True(GameScene.FindActive("Chest/Chest1").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open2"));
            Assert.True(ISingleton<ResultPanelMgr>.Instance().Win);
            Assert.True(ISingleton<UserInfoMgr>.Instance().GetLevelPassed(5));
            // The album piece (x 135) and the key piece (x 185) among them: the piece is kept with the level's win.
            Assert.Contains(1, Data.GetKey());
            Assert.True(ISingleton<UserInfoMgr>.Instance().GetAlbumState(1, 1).bUnlock);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void AConveyorCarriesTheHeroAlongAndATeleporterSendsHimAcrossTheLevel()
    {
        HeroObject hero = TestGame.EnterLevel(1, 5);
        try
        {
            // A jump onto the belt (x -300 to -100, top at y 20), then hands off: it carries him left and off its end.
            Hold(KeyCode.LeftArrow, true);
            TestGame.Until(() => X(hero) < -30f, 1f);
            TestGame.Key(KeyCode.Space);
            TestGame.Until(() => X(hero) < -150f, 1f);
            Hold(KeyCode.LeftArrow, false);
            Assert.True(TestGame.Until(() => hero.Controller.State.IsGrounded, 2f));
            Assert.Equal(20f, Y(hero), 1);
            float on = X(hero);
            EngineHost.Run(0.5f);
            Assert.InRange(X(hero), on - 90f, on - 60f);
            Assert.True(TestGame.Until(() => Y(hero) < 1f, 2f));

            // The teleporter at the left end (x -390 to -350) puts him 1000 to the right, past the gap.
            Hold(KeyCode.LeftArrow, true);
            Assert.True(TestGame.Until(() => X(hero) > 500f, 1f));
            Hold(KeyCode.LeftArrow, false);
            Assert.InRange(X(hero), 615f, 630f);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void ARockFallsOnTheHeroWhoStepsUnderIt()
    {
        HeroObject hero = TestGame.EnterLevel(2, 9);
        try
        {
            // The rock hangs at (-250, 400): the hero stepping under it brings it down on his head; it breaks.
            NatureObject rock = Nature(13);
            Hold(KeyCode.LeftArrow, true);
            TestGame.Until(() => X(hero) < -200f, 2f);
            Hold(KeyCode.LeftArrow, false);
            Assert.True(TestGame.Until(() => Y(rock) < 390f, 1f));
            Assert.True(TestGame.Until(() => Data.GetBlood() == 2, 3f));
            Assert.Equal("×2", Label("TopLeft/Blood"));
            Assert.True(Y(rock) > 10000f);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void SteppingOnAPlateOpensItsDoor()
    {
        HeroObject hero = TestGame.EnterLevel(2, 9);
        try
        {
            // The plate at x -100 is wired to door 1 (x 470, at the gap's far edge). Shut, the door stops the hero's jump
            // over the gap (once the mushroom on his way is beaten) and he falls in.
            NatureObject plate = Nature(15), door = Nature(16);
            Animator doorAnimator = door.Obj.transform.Find("Model").GetComponent<Animator>();
            EnemyObject mushroom = ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(2);
            Assert.True(TestGame.Until(() => mushroom.Obj.transform.localScale.x < 0f && X(mushroom) - X(hero) < 110f, 9f));
            TestGame.Key(KeyCode.F);
            Assert.True(TestGame.Until(() => mushroom.IsDead, 1f));
            Assert.False(TestGame.RunRight(() => X(hero) > 500f, 3f));
            Assert.Equal(2, Data.GetBlood());
            Assert.False(doorAnimator.GetBool("Open"));
            Hold(KeyCode.LeftArrow, true);
            TestGame.Until(() => X(hero) < -60f, 1f);
            Hold(KeyCode.LeftArrow, false);
            Assert.True(plate.Obj.transform.Find("Model").GetComponent<Animator>().GetBool("Open"));
            Assert.False(doorAnimator.GetBool("Open"));
            EngineHost.Run(0.5f);
            Assert.True(doorAnimator.GetBool("Open"));
            // Open, it has risen clear of his jump: he crosses to the far side.
            Assert.True(TestGame.RunRight(() => X(hero) > 500f, 4f));
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void TheLauncherBehindTheCrateShootsTheHeroOverTheGap()
    {
        HeroObject hero = TestGame.EnterLevel(2, 7);
        try
        {
            Hold(KeyCode.RightArrow, true);
            EngineHost.Run(0.6f);
            Hold(KeyCode.RightArrow, false);
            TestGame.Key(KeyCode.F);
            EngineHost.Run(1f);
            // Walking into the launcher (x 250) hides him in it; half a second later it shoots him up and right, over
            // the gap (x 300 to 450), onto the ground beyond.
            Hold(KeyCode.RightArrow, true);
            Assert.True(TestGame.Until(() => !hero.Obj.activeSelf, 3f));
            Hold(KeyCode.RightArrow, false);
            Assert.True(TestGame.Until(() => hero.Obj.activeSelf, 1f));
            Assert.Equal(100f, Y(hero), 0);
            Assert.True(TestGame.Until(() => Y(hero) > 150f, 1f));
            Assert.True(TestGame.Until(() => hero.Controller.State.IsGrounded && X(hero) > 450f, 3f), X(hero) + "," + Y(hero));
            Assert.Equal(0f, Y(hero), 1);
            Assert.Equal(3, Data.GetBlood());
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void APlatformMovesAlongItsPathAndStopsAtItsEnd()
    {
        TestGame.EnterLevel(2, 8);
        try
        {
            // Path 1 of level 2-3 (PathConfig): from (600, 300) right to (900, 300), then up to (900, 500).
            NatureObject platform = Nature(14);
            Assert.True(X(platform) > 600f && X(platform) < 900f);
            Assert.Equal(300f, Y(platform), 0);
            Assert.True(TestGame.Until(() => Y(platform) > 400f, 4f));
            Assert.Equal(900f, X(platform), 0);
            EngineHost.Run(3f);
            Assert.InRange(Y(platform), 495f, 505f);
            float y = Y(platform);
            EngineHost.Run(0.5f);
            Assert.Equal(y, Y(platform));
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void ASpringThrowsTheHeroHighAndAStoneIsPushedAlong()
    {
        HeroObject hero = TestGame.EnterLevel(2, 6);
        try
        {
            // Walking left against the stone (x -190 to -110) pushes it.
            NatureObject stone = Nature(8);
            Hold(KeyCode.LeftArrow, true);
            EngineHost.Run(1.5f);
            Hold(KeyCode.LeftArrow, false);
            Assert.True(X(stone) < -200f, "stone at " + X(stone));
            Assert.InRange(X(hero) - X(stone), 69f, 80f);

            // A jump onto the spring (x 90 to 210, top at y 40): it is pressed, then throws the hero far above a jump.
            Hold(KeyCode.RightArrow, true);
            TestGame.Until(() => X(hero) > 20f, 3f);
            TestGame.Key(KeyCode.Space);
            TestGame.Until(() => X(hero) > 150f, 1f);
            Hold(KeyCode.RightArrow, false);
            Assert.True(TestGame.Until(() => hero.Controller.State.IsGrounded, 2f));
            Assert.Equal(40f, Y(hero), 1);
            float highest = 0f;
            for (int i = 0; i < 60; i++)
            {
                EngineHost.Frame();
                highest = Mathf.Max(highest, Y(hero));
            }
            Assert.True(highest > 350f, "highest " + highest);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void ShootingTheRisingBalloonsWinsTheMiniGameAndTakesTheBarrierAway()
    {
        // The team as the hero screen saves it: the ranged hero in the second slot.
        TestGame.EnterLevel(2, 6, Team);
        try
        {
            // The hero stands in the game's start trigger: balloons rise in groups of three at x 250 to 280. Puss in
            // Boots shoots at them; two hits in a group win and the barrier at x 300 goes.
            TestGame.Key(KeyCode.Q);
            HeroObject puss = Data.Hero;
            Assert.Equal(1002, puss.Model.Id);
            GameObject barrier = GameScene.FindActive("Nature_BalloonGame(Clone)/Barrier");
            Assert.NotNull(barrier);
            bool balloons = false;
            for (int i = 0; i < 30 * 30 && barrier.activeSelf; i++)
            {
                balloons |= GameObject.Find("Balloon(Clone)") != null;
                if (i % 15 == 0 && puss.Player.BehaviorState.CanAttack)
                    TestGame.Key(KeyCode.F);
                else
                    EngineHost.Frame();
            }
            Assert.True(balloons);
            Assert.False(barrier.activeSelf);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void TheAttackBreaksACrateAndSetsOffABombWhoseBlastBreaksTheNextCrate()
    {
        HeroObject hero = TestGame.EnterLevel(2, 7);
        try
        {
            NatureObject crate = Nature(2, 0), bomb = Nature(3), farCrate = Nature(2, 1);
            // The crate in front (x 110 to 190) stops the hero; one strike breaks it.
            Hold(KeyCode.RightArrow, true);
            EngineHost.Run(0.6f);
            Hold(KeyCode.RightArrow, false);
            Assert.InRange(X(hero), 70f, 81f);
            TestGame.Key(KeyCode.F);
            Assert.True(TestGame.Until(() => !crate.Obj.activeSelf, 1f));

            // Turned to the bomb (x -120 to -40), a strike lights its fuse: it blows up and its blast breaks the crate
            // behind it.
            Hold(KeyCode.LeftArrow, true);
            EngineHost.Run(0.5f);
            Hold(KeyCode.LeftArrow, false);
            TestGame.Key(KeyCode.F);
            EngineHost.Run(1f);
            Assert.True(bomb.Obj.activeSelf);
            Assert.True(TestGame.Until(() => !bomb.Obj.activeSelf, 3f));
            Assert.True(farCrate.Obj.activeSelf);
            Assert.True(TestGame.Until(() => !farCrate.Obj.activeSelf, 4f));
            Assert.Equal("×3", Label("TopLeft/Blood"));
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void TheHeroSwingsOnARopeFellsATreeIsHurtByATrapAndFallsWithAPlatform()
    {
        HeroObject hero = TestGame.EnterLevel(2, 8);
        try
        {
            // Jumping straight up into the rope's end (bolt at (0,350), 150 long): he hangs on and swings.
            TestGame.Key(KeyCode.Space);
            Assert.True(TestGame.Until(() => hero.Player.BehaviorState.IsIgnoreGravity, 1f));
            float left = 0f, right = 0f;
            for (int i = 0; i < 90; i++)
            {
                EngineHost.Frame();
                Vector3 offset = hero.Obj.transform.position - new Vector3(0f, 350f, 0f);
                Assert.Equal(150f, new Vector2(offset.x, offset.y).magnitude, 0);
                left = Mathf.Min(left, offset.x);
                right = Mathf.Max(right, offset.x);
            }
            Assert.True(left < -40f && right > 40f, left + " " + right);
            // Jumping again lets go; he lands.
            TestGame.Key(KeyCode.Space);
            Assert.False(hero.Player.BehaviorState.IsIgnoreGravity);
            Assert.True(TestGame.Until(() => hero.Controller.State.IsGrounded, 3f));

            // A strike fells the tree (x 200) about its foot.
            NatureObject tree = Nature(5);
            Hold(KeyCode.RightArrow, true);
            TestGame.Until(() => X(hero) > 110f, 2f);
            Hold(KeyCode.RightArrow, false);
            TestGame.Until(() => hero.Controller.State.IsGrounded && Mathf.Abs(hero.Controller.Speed.x) < 1f, 1f);
            TestGame.Key(KeyCode.F);
            EngineHost.Run(1.5f);
            float angle = tree.Obj.transform.eulerAngles.z;
            Assert.Equal(90f, Mathf.Min(angle, 360f - angle), 1);

            // The trap on the left (x -250 to -150) costs a life.
            Hold(KeyCode.LeftArrow, true);
            Assert.True(TestGame.Until(() => Data.GetBlood() == 2, 2f));
            Hold(KeyCode.LeftArrow, false);
            Assert.Equal("×2", Label("TopLeft/Blood"));
            EngineHost.Run(2.5f);

            // The platform over the gap (x 275 to 475) falls a second after the hero steps on it.
            NatureObject platform = Nature(7);
            Hold(KeyCode.RightArrow, true);
            TestGame.Until(() => X(hero) > 380f, 3f);
            Hold(KeyCode.RightArrow, false);
            Assert.Equal(0f, Y(platform), 1);
            Assert.True(TestGame.Until(() => Y(platform) < -50f, 2f));
            Assert.True(Y(hero) < -20f);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void StandingUnderTheDropperOrInTheSprayCostsALife()
    {
        HeroObject puss = TestGame.EnterLevel(1, 2, TestGame.Team);
        try
        {
            // Past the mushroom (shot down from x 650), the dropper hangs over x 1150 and lets a drop fall every three
            // seconds; the spray (x 1250 to 1350) shoots up for two seconds in five.
            Assert.True(TestGame.RunRight(() => X(puss) > 650f, 15f));
            EnemyObject mushroom = ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(2);
            for (int i = 0; i < 10 && !mushroom.IsDead; i++)
            {
                TestGame.Key(KeyCode.F);
                EngineHost.Run(0.5f);
            }
            Assert.True(TestGame.RunRight(() => X(puss) > 1140f, 5f));
            Assert.True(TestGame.Until(() => Data.GetBlood() == 2, 5f));
            Assert.True(TestGame.RunRight(() => X(puss) > 1290f, 3f));
            Assert.True(TestGame.Until(() => Data.GetBlood() == 1, 6f));
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void JumpingToTheStarOnTheLedgeMakesItsAchievementReadyToClaim()
    {
        TestGame.EnterLevel(1, 3, TestGame.Team);
        try
        {
            // The star stands on the ledge (x 1150 to 1350, top at y 150); a jump from under it reaches it.
            Assert.True(TestGame.RunRight(() => X(Data.Hero) > 1180f, 20f));
            Assert.Equal(AchievementGetType.kNoGet, ISingleton<UserInfoMgr>.Instance().GetAchievementState(42));
            TestGame.Key(KeyCode.Space);
            Assert.True(TestGame.Until(() => ISingleton<UserInfoMgr>.Instance().GetAchievementState(42) == AchievementGetType.kCanGet, 1f));
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    static int BossBloodShown()
    {
        int n = 0;
        for (int i = 1; i <= 5; i++)
            if (GameScene.FindActive("TopRight/BossBlood/Blood" + i) != null)
                n++;
        return n;
    }

    // Walks right into the arena until the boss is let in (the camera lock at the second spawn point, x 600) and its
    // life shows on the HUD.
    static void WalkIntoTheArena(HeroObject hero, BaseObject boss)
    {
        Assert.False(boss.Obj.activeSelf);
        Hold(KeyCode.RightArrow, true);
        Assert.True(TestGame.Until(() => boss.Obj.activeSelf, 3f));
        Assert.True(BossBloodShown() > 0);   // the HUD's boss bar shows as the boss appears
        Hold(KeyCode.RightArrow, false);
        Assert.InRange(X(hero), 390f, 420f);
    }

    [Fact]
    public void TheBearBossComesOutInItsArenaThrowsAndDashesAndFallsToStrikesWhileDizzy()
    {
        HeroObject hero = TestGame.EnterLevel(7, 201);
        try
        {
            EnemyObject bear = ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(1);
            WalkIntoTheArena(hero, bear);
            // The camera leaves the hero for the arena (x 1000, as far as the level's right limit lets it).
            Transform camera = Camera.main.transform;
            EngineHost.Run(1f);
            Assert.InRange(camera.position.x, 900f, 1000f);

            // It throws a bone at the hero, dashes at him, is knocked back and stays dizzy (its guide effect on): the
            // hero walks up and strikes; two strikes beat it (the HUD's boss bar shows the life left after the first).
            bool thrown = false, barAfterFirst = false;
            for (int i = 0; i < 30 * 40 && bear.Obj.activeSelf; i++)
            {
                thrown |= GameObject.Find("BearLollipop(Clone)") != null;
                barAfterFirst |= BossBloodShown() == 1;
                bool dizzy = GameObject.Find("fx_boss_guide(Clone)") != null && !bear.IsDead;
                float gap = bear.Obj.GetComponent<Collider2D>().bounds.min.x - (X(hero) + 30f);
                Hold(KeyCode.RightArrow, dizzy && gap > 60f);
                Hold(KeyCode.LeftArrow, !dizzy && gap < 150f && X(hero) > -300f);
                if (dizzy && gap <= 60f && hero.Player.BehaviorState.CanAttack)
                    TestGame.Key(KeyCode.F);
                else
                    EngineHost.Frame();
            }
            Hold(KeyCode.RightArrow, false);
            Hold(KeyCode.LeftArrow, false);
            Assert.True(thrown);
            Assert.True(barAfterFirst);
            Assert.True(bear.IsDead);
            Assert.False(bear.Obj.activeSelf);
            Assert.Equal(1000, Data.GetScore());
            Assert.Equal(0, BossBloodShown());
            EngineHost.Run(1f);
            Assert.InRange(camera.position.x - X(hero), -50f, 50f);

            // Its death lets the victory point in; passing it wins the level.
            Hold(KeyCode.RightArrow, true);
            Assert.True(TestGame.Until(() => GameScene.FindActive("ResultPanel(Clone)") != null, 5f));
            Assert.True(ISingleton<ResultPanelMgr>.Instance().Win);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    // On a device whose locale writes decimals with a comma the bear keeps its timing (the sequence data writes its
    // seconds with a dot): it comes out and throws its first bone within seconds, as elsewhere.
    [Fact]
    public void UnderACommaDecimalLocaleTheBearComesOutAndThrowsInTime()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            HeroObject hero = TestGame.EnterLevel(7, 201);
            EnemyObject bear = ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(1);
            WalkIntoTheArena(hero, bear);
            Assert.True(TestGame.Until(() => GameObject.Find("BearLollipop(Clone)") != null, 5f));
        }
        finally
        {
            TestGame.LeaveLevel();
            CultureInfo.CurrentCulture = culture;
        }
    }

    // Walks up to the gopher while it is out of its hole and open to a hit, and strikes (at most 30 seconds).
    static bool StrikeWhenOpen(HeroObject hero, SusliksObject gopher, System.Func<bool> done)
    {
        for (int i = 0; i < 30 * 30 && !done(); i++)
        {
            bool open = gopher.susliksSkill.Attackable && Y(gopher) > -1f;
            float gap = gopher.Obj.GetComponent<Collider2D>().bounds.min.x - (X(hero) + 30f);
            Hold(KeyCode.RightArrow, open && gap > 50f);
            Hold(KeyCode.LeftArrow, open && gap < -100f);
            if (open && gap <= 50f && gap >= -100f && hero.Player.BehaviorState.CanAttack)
                TestGame.Key(KeyCode.F);
            else
                EngineHost.Frame();
        }
        bool result = done();
        Hold(KeyCode.RightArrow, false);
        Hold(KeyCode.LeftArrow, false);
        return result;
    }

    [Fact]
    public void TheSusliksDrillOutAttackAndTheWarriorFallsToTheMeleeHeroOnly()
    {
        HeroObject hero = TestGame.EnterLevel(7, 203);
        try
        {
            SusliksObject warrior = (SusliksObject)ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(7);
            SusliksObject shooter = (SusliksObject)ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(8);
            WalkIntoTheArena(hero, warrior);
            Assert.True(shooter.Obj.activeSelf);

            // The three taunt by their holes (x 700, 1000, 1300) and the warrior goes first: it drills out by the hero
            // and strikes; when it is out and open to a hit, Pinocchio (a melee hero) walks up and strikes it.
            Assert.True(StrikeWhenOpen(hero, warrior, () => warrior.IsDead));
            Assert.Equal(2, BossBloodShown());
            Assert.True(TestGame.Until(() => !warrior.Obj.activeSelf, 2f));

            // The shooter goes next: it lobs a can at the hero; it parries a melee strike.
            Assert.True(TestGame.Until(() => GameObject.Find("Can(Clone)") != null, 8f));
            Assert.True(StrikeWhenOpen(hero, shooter, () => shooter.CurrentFSMState == GALNELOR.FSMStateSet.Defence));
            Assert.False(shooter.IsDead);
            Assert.Equal(2, BossBloodShown());
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void WithTheWholeTeamAllThreeSusliksFallAndTheVictoryPointWinsTheLevel()
    {
        TestGame.Boot();
        // The team as the hero screen saves it: melee, ranged and spell hero; Q changes to the next one.
        ISingleton<UserInfoMgr>.Instance().SetUsingHeroArray(new[] { 1001, 1002, 1003 });
        // The mage's holes and falling bolts are random; a fixed seed keeps the fight the same from run to run.
        Random.seed = 1;
        ISingleton<GameControl>.Instance().LoadLevel(7, 203);
        EngineHost.Run(2f);
        try
        {
            SusliksObject[] susliks = new SusliksObject[3];
            for (int i = 0; i < 3; i++)
                susliks[i] = (SusliksObject)ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(7 + i);
            WalkIntoTheArena(Data.Hero, susliks[0]);

            // Pinocchio beats the warrior, Puss in Boots the shooter, the spell hero the mage (each parries the others).
            for (int i = 0; i < 3; i++)
            {
                if (i > 0)
                {
                    TestGame.Until(() => Data.Hero.Controller.State.IsGrounded && !Data.Hero.Player.BehaviorState.Attacking, 2f);
                    TestGame.Key(KeyCode.Q);
                    Assert.Equal(1001 + i, Data.Hero.Model.Id);
                }
                SusliksObject gopher = susliks[i];
                Assert.True(StrikeWhenOpen(Data.Hero, gopher, () => gopher.IsDead));
                Assert.Equal(2 - i, BossBloodShown());
            }
            Assert.True(TestGame.Until(() => !susliks[2].Obj.activeSelf, 2f));
            Assert.Equal(1000, Data.GetScore());

            // The last one's death lets the victory point in; passing it wins the level.
            Assert.True(TestGame.Until(() => GameObject.Find("VictoryPoint") != null, 3f));
            Hold(KeyCode.RightArrow, true);
            Assert.True(TestGame.Until(() => GameScene.FindActive("ResultPanel(Clone)") != null, 8f));
            Assert.True(ISingleton<ResultPanelMgr>.Instance().Win);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    // Coming at the hero who waits in her arena, the witch strikes him with her wand: her attack's kill-hero event.
    [Fact]
    public void TheWitchsWandStrikesTheHeroSheComesAt()
    {
        HeroObject hero = TestGame.EnterLevel(7, 202, new int[] { 1010, 1007, 1008 });
        int struck = 0;
        Callback<HeroObject> onKillHero = h => struck++;
        Messenger.AddListener<HeroObject>(onKillHero, SystemEventType.EN_KILL_HERO);
        try
        {
            EnemyObject witch = ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(10);
            Hold(KeyCode.RightArrow, true);
            TestGame.Until(() => X(hero) > 250f, 2f);
            Hold(KeyCode.RightArrow, false);
            WalkIntoTheArena(hero, witch);
            Assert.True(TestGame.Until(() => struck > 0, 15f));
        }
        finally
        {
            Messenger.RemoveListener<HeroObject>(onKillHero, SystemEventType.EN_KILL_HERO);
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void TheWitchFliesInAttacksWithInkAndHerWandAndFallsWhenTheHeroBreaksHerCrystals()
    {
        HeroObject hero = TestGame.EnterLevel(7, 202, new int[] { 1010, 1007, 1008 });
        try
        {
            EnemyObject witch = ISingleton<GameObjectManager>.Instance().FindEnemyObjectById(10);
            Hold(KeyCode.RightArrow, true);
            TestGame.Until(() => X(hero) > 250f, 2f);
            Assert.False(witch.Obj.activeSelf);
            Hold(KeyCode.RightArrow, false);
            WalkIntoTheArena(hero, witch);

            // Born at her place (900, 0), she flies to the middle of the view, lets ink drip down and comes at the
            // hero with her wand: he loses lives while he stands there (his team brings him 7: Trouble Bear 2 more,
            // Light God and Christmas Sprite one each).
            Vector3 born = witch.Obj.transform.position;
            Assert.True(TestGame.Until(() => GameObject.Find("WitchDrip(Clone)") != null, 6f));
            Assert.NotEqual(born, witch.Obj.transform.position);
            Assert.True(TestGame.Until(() => Data.GetBlood() < 7, 10f));
            Assert.False(witch.IsDead);

            // Each crystal in the arena (x 700 to 1500, 200 apart) the hero touches breaks and wounds her: three lives,
            // and at the last one the two crystals more must break first. With crystals broken she also raises fountains
            // from the floor around the view's middle (x 1000) and shines her laser along the floor from her place: it
            // costs the hero waiting beyond the fountains (x 1400, where he walks back to when her touch throws him off)
            // a life.
            GameObject laser = witch.Obj.transform.Find("Attack/Laser/LaserEffect").gameObject;
            bool byLaser = false;
            for (int i = 0; i < 30 * 30 && !byLaser; i++)
            {
                Hold(KeyCode.RightArrow, X(hero) < 1400f);
                int blood = Data.GetBlood();
                EngineHost.Frame();
                byLaser = laser.activeSelf && Data.GetBlood() < blood;
            }
            Assert.True(byLaser);
            // Walking on through the last one (x 1500) beats her.
            Hold(KeyCode.RightArrow, true);
            Assert.True(TestGame.Until(() => X(hero) > 1520f, 8f));
            Hold(KeyCode.RightArrow, false);
            Assert.True(TestGame.Until(() => witch.IsDead, 3f));
            Assert.True(TestGame.Until(() => !witch.Obj.activeSelf, 3f));
            Assert.Equal(1000, Data.GetScore());
            Assert.True(Data.GetBlood() > 0);
            // Her death lets the victory point (x 1400) in, which the hero has passed: the level is won.
            Assert.True(TestGame.Until(() => GameScene.FindActive("ResultPanel(Clone)") != null, 3f));
            Assert.True(ISingleton<ResultPanelMgr>.Instance().Win);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }
}
