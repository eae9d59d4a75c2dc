/*
 * Hero type that registers with GameObjectManager.AddAction, sets its model offset and maps attack
 * requests to FSM states. The air attack plays the Attack sequencer as its start and is allowed
 * only from Jump while off the ground. Standing and moving attacks share one Launching context
 * with no predicate. That context clears CanAttack on entry and sets it again on exit.
 */
using UnityEngine;
using GALNELOR;
public class FrozenOlafObject : HeroObject
{
    public FrozenOlafObject(HeroModel model, Vector3 position)
        : base(model, position)
    {
        ISingleton<GameObjectManager>.Instance().AddAction(this);
        // Assigned after the base constructor has run, so it overrides any value set there.
        vecModelOffset = new UnityEngine.Vector3(40f, 0f, -500f);
    }
    public override void TriggerEnter2D(Collider2D collider)
    {
        base.TriggerEnter2D(collider);
    }
    public override void TriggerStay2D(Collider2D colloder)
    {

    }

    public override void TriggerExit2D(Collider2D collider)
    {
    }
    public override void StartAttack(HeroStateType stateType)
    {
        switch (stateType)
        {
            case HeroStateType.AirAttack:

                FSMAirLaunchContext context = new FSMAirLaunchContext();
                context.actionName = ActionHelper.AirIdle;
                context.startSequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                context.endActionName = ActionHelper.JumpEnd;
                context.interrupt = true;
                context.predicate = () => { return CurrentFSMState == FSMStateSet.Jump && !Controller.State.IsGrounded; };
                UpdateFSM(FSMStateSet.AirLaunch, context);
                break;
            case HeroStateType.Attack:
            // Falls through, so a moving attack is handled exactly like a standing one.
            case HeroStateType.MovingAttack:
                FSMLaunchingContext launchingContext = new FSMLaunchingContext();
                launchingContext.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                launchingContext.interrupt = true;
                launchingContext.OnEnterDone = () => { ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = false; };
                launchingContext.OnExitDone = () => { ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true; };
                UpdateFSM(FSMStateSet.Launching, launchingContext);
                break;
            default:
                break;
        }
    }
}
