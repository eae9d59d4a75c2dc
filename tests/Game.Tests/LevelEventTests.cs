// A level's scripted events and its seesaw, met as a player meets them (level 3-1, laid out as 1-1: the spawn point at x 0 on ground
// whose top is y 0, a gap from x 300 to 450): a trigger the hero walks into makes its executor take a wall away; a
// box tips a seesaw and the hero jumping onto its raised side levels it; level 1-3's switches and moving blocks open
// its doors.
using UnityEngine;
using Xunit;

public class LevelEventTests
{

    [Fact]
    public void WalkingIntoATriggerTakesTheWallAheadAway()
    {
        HeroObject hero = TestGame.EnterLevel(3, 11);
        try
        {
            // The trigger at x 100 (an EventReceiver, once) sends Hide to its EventExecutor, whose target is the wall
            // at x 200: the hero walking right meets no wall.
            GameObject wall = GameScene.FindActive("Nature_EventGate(Clone)/Wall");
            Assert.NotNull(wall);
            Input.SetKey(KeyCode.RightArrow, true);
            Assert.True(TestGame.Until(() => !wall.activeSelf, 2f));
            Assert.InRange(hero.Obj.transform.position.x, 40f, 130f);
            Assert.True(TestGame.Until(() => hero.Obj.transform.position.x > 260f, 2f), "hero at " + hero.Obj.transform.position.x);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    [Fact]
    public void ABoxTipsTheSeesawAndTheHeroOnTheRaisedSideLevelsIt()
    {
        HeroObject hero = TestGame.EnterLevel(3, 11);
        try
        {
            // The seesaw's platforms (x -330 and -170) hang with their tops at y 40; the box on the left one weighs it
            // down to the ground (y 0) and the right one rises to y 80.
            Transform left = GameScene.FindActive("Nature_Seesaw(Clone)/Left").transform;
            Transform right = GameScene.FindActive("Nature_Seesaw(Clone)/Right").transform;
            Transform box = GameScene.FindActive("Nature_Seesaw(Clone)/Box").transform;
            Assert.InRange(left.position.y, -3f, 1f);
            Assert.InRange(right.position.y, 79f, 83f);
            Assert.InRange(box.position.y - left.position.y, 19f, 21f);

            // The hero walks left, jumps onto the raised platform: as heavy as the box, he brings both back level.
            Input.SetKey(KeyCode.LeftArrow, true);
            TestGame.Until(() => hero.Obj.transform.position.x < -90f, 1f);
            TestGame.Key(KeyCode.Space);
            TestGame.Until(() => hero.Obj.transform.position.x < -160f, 1f);
            Input.SetKey(KeyCode.LeftArrow, false);
            Assert.True(TestGame.Until(() => hero.Controller.State.IsGrounded, 2f));
            Assert.True(hero.Obj.transform.position.y > 45f, "hero at " + hero.Obj.transform.position);
            Assert.True(TestGame.Until(() => left.position.y == 40f && right.position.y == 40f, 3f), left.position.y + " " + right.position.y);
            Assert.InRange(hero.Obj.transform.position.y, 39f, 41f);
            Assert.InRange(box.position.y, 59f, 61f);
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }

    // Level 1-3 (Little Red Cap plays it): past the gap a trigger (x 520) shows its two switches (x 580, 660) spinning in
    // turn; touched in that order they open door 1 (x 740). Crossed, the block at x 900 sinks 20 and the one at x 1000
    // rises 20: both in place open door 2 (x 1080), and the hero walks through.
    [Fact]
    public void SwitchesTouchedInOrderAndBlocksMovedIntoPlaceOpenTheirDoors()
    {
        Transform hero = TestGame.EnterLevel(1, 3, TestGame.Team).Obj.transform;
        try
        {
            Transform switch0 = GameScene.FindActive("Switches/Switch0").transform;
            Animator door1 = GameScene.FindActive("SwitchDoor/Model").GetComponent<Animator>();
            Animator door2 = GameScene.FindActive("BlockDoor/Model").GetComponent<Animator>();
            Assert.True(TestGame.RunRight(() => switch0.localEulerAngles.z != 0f, 6f));
            Assert.True(TestGame.RunRight(() => door1.GetBool("Open"), 3f));
            Assert.True(hero.position.x > 610f, "hero at " + hero.position.x);

            Transform press = GameScene.FindActive("PressBlock").transform, lift = GameScene.FindActive("LiftBlock").transform;
            Assert.True(TestGame.RunRight(() => door2.GetBool("Open"), 6f));
            Assert.Equal(-20f, press.localPosition.y);
            Assert.Equal(20f, lift.localPosition.y);
            Assert.True(hero.position.x > 930f, "hero at " + hero.position.x);
            Assert.True(TestGame.RunRight(() => hero.position.x > 1100f, 3f));
        }
        finally
        {
            TestGame.LeaveLevel();
        }
    }
}
