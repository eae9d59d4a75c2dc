// The heroes' skills as a player uses them in a level, through the battle HUD's buttons and the keyboard: the attack of
// each kind of hero (a melee strike, a dash on the run, a straight shot, a thrown candy, a summoned wolf, Aladdin's
// carpet, Peter Pan's glide), changing hero, the team's bonuses at a level start, running into and stomping on an enemy.
using GALNELOR;
using UnityEngine;
using Xunit;
using static TestGame;

public class HeroSkillTests
{
    // Two levels of chapter 2. Level 10 (2-5) is laid out as level 1: the spawn point at x 0, a gap from x 300 to 450,
    // the checkpoint at 700 and the mushroom patrolling around x 900; from level 4 on the HUD shows the Change button.
    // Level 7 (2-2) has a crate at x 150, in front of the spawn point.
    const int MushroomLevel = 10;
    const int CrateLevel = 7;

    static float X(HeroObject hero)
    {
        return hero.Obj.transform.position.x;
    }

    // The game started, the team of three (melee, ranged, spell slot) saved as the hero screen saves it, then the
    // level entered with the call its button in the level list makes.
    static HeroObject StartLevel(int level, params int[] team)
    {
        return TestGame.EnterLevel(2, level, team);
    }

    static void Press(string button)
    {
        TestGame.Click("BottomRight/" + button);
    }

    static EnemyObject Mushroom()
    {
        return ISingleton<GameObjectManager>.Instance().GetEnemyObject(ISingleton<GameControl>.Instance().EnemyRoot.GetChild(0).gameObject);
    }

    static NatureObject Crate()
    {
        foreach (NatureObject nature in ISingleton<GameObjectManager>.Instance().GetNatureList())
            if (nature.natureModel.PrefabName == "Nature_Crate" && Mathf.Abs(nature.Obj.transform.position.x - 150f) < 1f)
                return nature;
        return null;
    }

    // Holds Right (hopping over the gap from its edge) until the hero stands at x or beyond, or walks against
    // something for a second.
    static void WalkRightTo(float x)
    {
        Input.SetKey(KeyCode.RightArrow, true);
        float last = X(Hero);
        int stuck = 0;
        for (int i = 0; i < 600 && stuck < 30 && !(Hero.Controller.State.IsGrounded && X(Hero) >= x); i++)
        {
            if (Hero.Controller.State.IsGrounded && X(Hero) > 220f && X(Hero) < 300f)
                TestGame.Key(KeyCode.Space);
            else
                EngineHost.Frame();
            stuck = Mathf.Abs(X(Hero) - last) < 0.01f ? stuck + 1 : 0;
            last = X(Hero);
        }
        Input.SetKey(KeyCode.RightArrow, false);
        TestGame.Wait(0.3f);
    }

    // Over the gap, then watches the mushroom (at most 10 s) until it turns at the left end of its walk; gives that x.
    static float MushroomsLeftTurn()
    {
        WalkRightTo(500f);
        bool walkingLeft = false;
        for (int i = 0; i < 300; i++)
        {
            Transform mushroom = Mushroom().Obj.transform;
            if (walkingLeft && mushroom.localScale.x > 0f)
                return mushroom.position.x;
            walkingLeft = mushroom.gameObject.activeInHierarchy && mushroom.localScale.x < 0f;
            EngineHost.Frame();
        }
        Assert.Fail("the mushroom did not turn");
        return 0f;
    }

    // Waits (at most 10 s) until the mushroom walks towards the hero and is at most that far ahead of him.
    static void WaitForMushroom(float distance)
    {
        for (int i = 0; i < 300; i++)
        {
            Transform mushroom = Mushroom().Obj.transform;
            if (mushroom.gameObject.activeInHierarchy && mushroom.localScale.x < 0f && mushroom.position.x - X(Hero) <= distance)
                return;
            EngineHost.Frame();
        }
        Assert.Fail("the mushroom did not come within " + distance);
    }

    // The HUD's Attack makes the melee hero strike with his hitbox; the state machine plays the attack and
    // returns to Idle, and the attack is allowed again after the skill's cooldown.
    [Fact]
    public void PinocchioStrikesTheCrateInFrontToPiecesAndStandsAgain()
    {
        HeroObject hero = StartLevel(CrateLevel, 1001, 1002, 1003);
        WalkRightTo(150f);
        NatureObject crate = Crate();
        Assert.True(crate.Obj.activeInHierarchy);
        Assert.InRange(X(hero), 60f, 110f);

        Press("Attack");
        Assert.Equal(FSMStateSet.Launching, hero.CurrentFSMState);
        TestGame.Wait(1f);

        Assert.False(crate.Obj.activeInHierarchy);
        Assert.Equal(FSMStateSet.Idle, hero.CurrentFSMState);
        Assert.False(hero.Player.BehaviorState.Attacking);
        Assert.False(hero.Player.Permissions.AttackEnabled);
        TestGame.Wait(2f);
        Assert.True(hero.Player.Permissions.AttackEnabled);
    }

    // Attacking while running dashes the hero forward in his body state, which kills on contact.
    [Fact]
    public void LightGodAttackingOnTheRunDashesIntoTheMushroomAndKillsIt()
    {
        HeroObject hero = StartLevel(MushroomLevel, 1007, 1002, 1003);
        WalkRightTo(MushroomsLeftTurn() - 200f);
        WaitForMushroom(300f);
        Input.SetKey(KeyCode.RightArrow, true);
        TestGame.Wait(0.2f);

        Press("Attack");
        Assert.Equal(FSMStateSet.MoveLaunch, hero.CurrentFSMState);
        TestGame.Wait(0.2f);
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.True(hero.Player.BehaviorState.IsBodyState);
        TestGame.Wait(0.5f);

        Assert.True(Mushroom().IsDead);
        Assert.Equal(4, ISingleton<GameDataManager>.Instance().GetBlood());
        Assert.False(hero.Player.BehaviorState.IsBodyState);
        Assert.Equal(FSMStateSet.Idle, hero.CurrentFSMState);
    }

    // The thrown candy flies its arc, explodes where it hits and the blast breaks the crate.
    [Fact]
    public void CandyAnniesCandyExplodesOnTheCrateInFront()
    {
        HeroObject hero = StartLevel(CrateLevel, 1004, 1002, 1003);
        WalkRightTo(150f);
        NatureObject crate = Crate();

        Press("Attack");
        TestGame.Wait(1f);

        Assert.False(crate.Obj.activeInHierarchy);
        Assert.Null(GameObject.Find("CandyAnnieProjectile(Clone)"));
        Assert.Equal(FSMStateSet.Idle, hero.CurrentFSMState);
    }

    static int Candies()
    {
        return Object.FindObjectsOfType<CandyAnnieProjectile>().Length;
    }

    // Candy Annie in the air: she hovers and throws; landing ends the air attack, and after a moment on the ground she
    // throws again.
    [Fact]
    public void CandyAnnieThrowsInTheAirAndAgainAfterLanding()
    {
        HeroObject hero = StartLevel(MushroomLevel, 1004, 1002, 1003);
        TestGame.Key(KeyCode.Space);
        TestGame.Key(KeyCode.F);
        Assert.Equal(FSMStateSet.AirLaunch, hero.CurrentFSMState);
        Assert.True(TestGame.Until(() => Candies() == 1, 0.5f));

        Assert.True(TestGame.Until(() => hero.Controller.State.IsGrounded && hero.CurrentFSMState == FSMStateSet.Idle, 2f));
        Assert.False(hero.Player.BehaviorState.Attacking);
        Assert.False(hero.Player.BehaviorState.IsBodyState);
        TestGame.Wait(1f);
        int thrown = Candies();
        TestGame.Key(KeyCode.F);
        Assert.Equal(FSMStateSet.Launching, hero.CurrentFSMState);
        Assert.True(TestGame.Until(() => Candies() > thrown, 0.5f));
    }

    // Each press of Change puts the next hero of the team where the last one stood.
    [Fact]
    public void ChangeButtonCyclesThroughTheTeamAndTheHudShowsEachHead()
    {
        HeroObject pinocchio = StartLevel(MushroomLevel, 1001, 1002, 1003);
        WalkRightTo(100f);
        Vector3 at = pinocchio.Obj.transform.position;

        Press("Change");
        Assert.Equal(1002, Hero.Model.Id);
        Assert.False(pinocchio.Obj.activeSelf);
        Assert.True(Hero.Obj.activeInHierarchy);
        Assert.Equal(at.x, X(Hero), 1);
        Assert.Equal("battle_hero_1002", GameScene.FindActive("TopLeft/HeroHead").GetComponent<UISprite>().spriteName);

        TestGame.Wait(0.5f);
        Press("Change");
        Assert.Equal(1003, Hero.Model.Id);
        Assert.Equal("battle_hero_1003", GameScene.FindActive("TopLeft/HeroHead").GetComponent<UISprite>().spriteName);

        TestGame.Wait(0.5f);
        Press("Change");
        Assert.Same(pinocchio, Hero);
        Assert.Equal("battle_hero_1001", GameScene.FindActive("TopLeft/HeroHead").GetComponent<UISprite>().spriteName);
        Assert.True(Hero.Controller.State.IsGrounded);
    }

    // The shot flies ahead, kills the enemy for its score and is gone.
    [Fact]
    public void PussInBootsShotFliesIntoTheMushroomAndKillsIt()
    {
        StartLevel(MushroomLevel, 1001, 1002, 1003);
        Press("Change");
        HeroObject puss = Hero;
        WalkRightTo(MushroomsLeftTurn() - 150f);
        WaitForMushroom(400f);
        int score = ISingleton<GameDataManager>.Instance().GetScore();

        Press("Attack");
        TestGame.Wait(0.3f);
        GameObject shot = GameObject.Find("PussInBootsProjectile(Clone)");
        Assert.NotNull(shot);
        Assert.True(shot.transform.position.x > X(puss));
        TestGame.Wait(0.7f);

        Assert.True(Mushroom().IsDead);
        Assert.Null(GameObject.Find("PussInBootsProjectile(Clone)"));
        TestGame.Wait(2f);
        Assert.Equal((score + 100).ToString(), Label("TopRight/Score"));
        Assert.Equal(FSMStateSet.Idle, puss.CurrentFSMState);
    }

    // The wolf grows in front of her, kills what walks into it while its
    // time lasts, and shrinks away after its life.
    [Fact]
    public void LittleRedCapsWolfKillsTheMushroomWalkingIntoIt()
    {
        StartLevel(MushroomLevel, 1001, 1002, 1003);
        Press("Change");
        TestGame.Wait(0.5f);
        Press("Change");
        HeroObject cap = Hero;
        WalkRightTo(MushroomsLeftTurn() - 150f);
        WaitForMushroom(240f);

        Press("Attack");
        TestGame.Wait(0.5f);
        GameObject wolf = GameObject.Find("LittleRedCapProjectile(Clone)");
        Assert.NotNull(wolf);
        Assert.True(wolf.transform.position.x > X(cap));
        TestGame.Wait(1.5f);

        Assert.True(Mushroom().IsDead);
        Assert.Equal(FSMStateSet.Idle, cap.CurrentFSMState);
        TestGame.Wait(4f);
        Assert.False(wolf.activeSelf);
    }

    // The attack lifts Aladdin on his carpet, which lets him down when it ends.
    [Fact]
    public void AladdinsAttackLiftsHimOnHisCarpetThenSetsHimDown()
    {
        StartLevel(MushroomLevel, 1001, 1002, 1009);
        Press("Change");
        TestGame.Wait(0.5f);
        Press("Change");
        HeroObject aladdin = Hero;

        Press("Attack");
        TestGame.Wait(0.5f);
        Assert.Equal(FSMStateSet.AirLaunch, aladdin.CurrentFSMState);
        Assert.Equal(20f, aladdin.Obj.transform.position.y, 1);

        TestGame.Wait(1.5f);
        Assert.Equal(FSMStateSet.Idle, aladdin.CurrentFSMState);
        Assert.Equal(0f, aladdin.Obj.transform.position.y, 1);
        Assert.True(aladdin.Controller.State.IsGrounded);
    }

    // Pressing jump again in the air glides slowly down until it is let go.
    [Fact]
    public void PeterPanGlidesWhileJumpIsHeldAgainInTheAir()
    {
        StartLevel(MushroomLevel, 1001, 1005, 1003);
        Press("Change");
        HeroObject peter = Hero;

        TestGame.Key(KeyCode.Space);
        TestGame.Wait(0.3f);
        Input.SetKey(KeyCode.Space, true);
        EngineHost.Frame();
        Assert.Equal(FSMStateSet.Flying, peter.CurrentFSMState);
        float y = peter.Obj.transform.position.y;
        TestGame.Wait(0.5f);
        Assert.True(peter.Player.BehaviorState.IsFlying);
        Assert.InRange(peter.Obj.transform.position.y, y - 60f, y);

        Input.SetKey(KeyCode.Space, false);
        TestGame.Wait(1f);
        Assert.False(peter.Player.BehaviorState.IsFlying);
        Assert.True(peter.Controller.State.IsGrounded);
    }

    // Light God gives a life and 2 diamonds, Peter Pan a magnet, Aladdin 4 diamonds and a shield.
    [Fact]
    public void TheTeamsBonusesAddALifeDiamondsAndPropsForTheLevel()
    {
        StartLevel(MushroomLevel, 1007, 1005, 1009);

        Assert.Equal(4, ISingleton<GameDataManager>.Instance().GetBlood());
        Assert.Equal("×4", Label("TopLeft/Blood"));
        Assert.Equal(6, ISingleton<GameDataManager>.Instance().GetHeroDiamond());
        Assert.Equal(1, ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kMagnet).nNum);
        Assert.Equal(1, ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kRevive).nNum);

        // The props granted and not used are taken back when the level is left.
        TestGame.Click("TopRight/Pause");
        TestGame.Click("btnExit");
        TestGame.Wait(4f);
        Assert.Contains("window SelectLevelPanel(Clone)", TestGame.Screen());
        Assert.Equal(0, ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kMagnet).nNum);
        Assert.Equal(0, ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kRevive).nNum);
    }

    // The next game with the same team gets Light God's life and diamonds again.
    [Fact]
    public void TheTeamsBonusesComeAgainInTheNextGame()
    {
        StartLevel(MushroomLevel, 1007, 1002, 1003);
        Assert.Equal(4, ISingleton<GameDataManager>.Instance().GetBlood());
        TestGame.LeaveLevel();

        ISingleton<GameControl>.Instance().LoadLevel(2, MushroomLevel);
        EngineHost.Run(2f);
        Assert.Equal(4, ISingleton<GameDataManager>.Instance().GetBlood());
        Assert.Equal(2, ISingleton<GameDataManager>.Instance().GetHeroDiamond());
    }

    // Touching an enemy from the side costs a life and gives a short invincibility; landing on it kills it and
    // bounces the hero up.
    [Fact]
    public void WalkingIntoTheMushroomCostsALifeButJumpingOnItKillsIt()
    {
        HeroObject hero = StartLevel(MushroomLevel, 1001, 1002, 1003);
        float leftTurn = MushroomsLeftTurn();
        Input.SetKey(KeyCode.RightArrow, true);
        for (int i = 0; i < 300 && !hero.Player.BehaviorState.IsHit; i++)
            EngineHost.Frame();
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.True(hero.Player.BehaviorState.IsHit);
        Assert.True(hero.Player.BehaviorState.IsInvincible);
        Assert.Equal("×2", Label("TopLeft/Blood"));
        Assert.False(Mushroom().IsDead);

        // The hero backs off; once his invincibility is over he steps into the mushroom's way while it walks off, and
        // jumps as it comes.
        for (int i = 0; i < 60 && hero.Player.BehaviorState.IsHit; i++)
            EngineHost.Frame();
        Input.SetKey(KeyCode.LeftArrow, true);
        TestGame.Wait(0.4f);
        Input.SetKey(KeyCode.LeftArrow, false);
        for (int i = 0; i < 90 && hero.Player.BehaviorState.IsInvincible; i++)
            EngineHost.Frame();
        Assert.Equal(2, ISingleton<GameDataManager>.Instance().GetBlood());
        for (int i = 0; i < 300 && !(Mushroom().Obj.transform.localScale.x > 0f && Mushroom().Obj.transform.position.x > leftTurn + 150f); i++)
            EngineHost.Frame();
        WalkRightTo(leftTurn + 30f);
        WaitForMushroom(100f);
        int score = ISingleton<GameDataManager>.Instance().GetScore();
        TestGame.Key(KeyCode.Space);
        for (int i = 0; i < 60 && !Mushroom().IsDead; i++)
            EngineHost.Frame();

        Assert.True(Mushroom().IsDead);
        Assert.True(hero.Obj.transform.position.y > 30f);
        Assert.Equal(score + 100, ISingleton<GameDataManager>.Instance().GetScore());
        Assert.Equal(2, ISingleton<GameDataManager>.Instance().GetBlood());
        EngineHost.Frame();
        Assert.True(hero.Controller.Speed.y > 0f);
    }
}
