// The game's framework: a hero's state machine playing its attack sequence, and the two schedulers.
using System.Collections.Generic;
using System.IO;
using GALNELOR;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    static void InitWorld()
    {
        string dir = Directory.GetCurrentDirectory();
        while (!File.Exists(Path.Combine(dir, "Game.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        string temp = Path.Combine(Path.GetTempPath(), "framework-tests");
        Directory.CreateDirectory(temp);
        TestGame.ResetStatics();
        EngineHost.Init(Path.Combine(dir, "Assets"), temp);
    }

    // A Pinocchio hero, made as GameControl makes it from its cached prefab, is pushed into Launching with
    // the hero attack sequence: its actor plays the sequence's action and posts its event, and one frame
    // after the sequence's end the state leaves for Idle, running the context's exit callback.
    [Fact]
    public void HeroAttackSequencePlaysToItsEndThenIdle()
    {
        InitWorld();
        ISingleton<GameControl>.Destroy();
        new GameObject("GameRoot");

        GameObject prefab = new GameObject("FrameworkTestHero");
        prefab.SetActive(false);
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<CharacterBehavior>();
        prefab.AddComponent<Actor>();
        GameObject model = new GameObject("Model");
        model.transform.parent = prefab.transform;
        model.AddComponent<Animator>();
        ISingleton<GameResourceManager>.Instance().AddAssetBundle(prefab.name, prefab);

        HeroStruct item = new HeroStruct();
        item.id = 1001;
        item.prefabName = prefab.name;
        PinocchioObject hero = new PinocchioObject(new HeroModel(item), Vector3.zero);
        Animator animator = hero.Obj.GetComponentInChildren<Animator>(true);

        List<string> posted = new List<string>();
        Callback<BaseObject, string, string[]> onPost = (owner, name, args) => { if (owner == hero) posted.Add(name); };
        Messenger.AddListener<BaseObject, string, string[]>(onPost, SystemEventType.EN_ON_EVENT_POST);
        try
        {
            bool exited = false;
            FSMLaunchingContext ctx = new FSMLaunchingContext();
            ctx.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
            ctx.interrupt = true;
            ctx.OnExitDone = () => exited = true;

            Assert.True(hero.UpdateFSM(FSMStateSet.Launching, ctx));
            Assert.Equal(FSMStateSet.Launching, hero.CurrentFSMState);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Attack"));

            // The sequence (Assets/Resources/Sequences/Sequences.txt) lasts 0.4 s.
            EngineHost.Run(0.3f);
            Assert.Equal(FSMStateSet.Launching, hero.CurrentFSMState);
            Assert.Equal(new[] { "Attack" }, posted.ToArray());
            Assert.False(exited);

            EngineHost.Run(0.2f);
            Assert.Equal(FSMStateSet.Idle, hero.CurrentFSMState);
            Assert.True(exited);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        }
        finally
        {
            Messenger.RemoveListener<BaseObject, string, string[]>(onPost, SystemEventType.EN_ON_EVENT_POST);
            hero.Destroy();
        }
    }

    // A timer runs its callback once its seconds of game time have passed, a stopped one never; a frame job
    // runs its callback in the frame it was due, not before.
    [Fact]
    public void SchedulersRunCallbacksOnTime()
    {
        InitWorld();
        float firedAt = -1f;
        int timerCalls = 0;
        bool stoppedFired = false;
        int frameFiredAt = -1;

        GameTimerScheduler.Start(1f, () => { firedAt = Time.time; timerCalls++; });
        SchedulerID stopped = GameTimerScheduler<GameTimerScheduler>.Start(0.5f, () => stoppedFired = true);
        GameTimerScheduler<GameTimerScheduler>.Stop(stopped, false);
        GameTimerScheduler.Stop(null);
        GameTimerScheduler.Stop(SchedulerID.InvalidID);
        int startFrame = Time.frameCount;
        FrameScheduler<FrameScheduler>.Start(3, delegate () { frameFiredAt = Time.frameCount; });

        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Equal(-1, frameFiredAt);
        EngineHost.Frame();
        Assert.Equal(startFrame + 3, frameFiredAt);

        EngineHost.Run(0.85f);
        Assert.Equal(0, timerCalls);
        EngineHost.Run(0.1f);
        Assert.Equal(1, timerCalls);
        Assert.InRange(firedAt, 1f - 0.001f, 1f + 1f / 30f + 0.001f);

        EngineHost.Run(1f);
        Assert.Equal(1, timerCalls);
        Assert.False(stoppedFired);
    }
}
