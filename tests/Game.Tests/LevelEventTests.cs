// A level's scripted events and its seesaw, met as a player meets them (level 1-3: the spawn point at x 0 on ground
// whose top is y 0, a gap from x 300 to 450): a trigger the hero walks into makes its executor take a wall away.
using UnityEngine;
using Xunit;

public class LevelEventTests
{
    static HeroObject Enter(int chapter, int level)
    {
        TestGame.Boot();
        ISingleton<GameControl>.Instance().LoadLevel(chapter, level);
        EngineHost.Run(2f);
        return ISingleton<GameDataManager>.Instance().Hero;
    }

    static void Leave()
    {
        Input.SetKey(KeyCode.LeftArrow, false);
        Input.SetKey(KeyCode.RightArrow, false);
        ISingleton<GameControl>.Instance().EndGame();
    }

    static bool Until(System.Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 30 && !done(); i++)
            EngineHost.Frame();
        return done();
    }

    [Fact]
    public void WalkingIntoATriggerTakesTheWallAheadAway()
    {
        HeroObject hero = Enter(1, 3);
        try
        {
            // The trigger at x 100 (an EventReceiver, once) sends Hide to its EventExecutor, whose target is the wall
            // at x 200: the hero walking right meets no wall.
            GameObject wall = GameScene.FindActive("Nature_EventGate(Clone)/Wall");
            Assert.NotNull(wall);
            Input.SetKey(KeyCode.RightArrow, true);
            Assert.True(Until(() => !wall.activeSelf, 2f), "DBG " + hero.Obj.transform.position + " " + wall.transform.position + " " + wall.transform.parent.GetComponent<Collider2D>().enabled + " " + wall.transform.parent.GetComponent<Collider2D>().bounds);
            Assert.InRange(hero.Obj.transform.position.x, 40f, 130f);
            Assert.True(Until(() => hero.Obj.transform.position.x > 260f, 2f), "hero at " + hero.Obj.transform.position.x);
        }
        finally
        {
            Leave();
        }
    }
}
