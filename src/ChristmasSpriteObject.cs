/*
 * Hero type that registers itself with GameObjectManager.AddAction when constructed and turns each
 * attack request into a change of its FSM state. StartAttack builds a context for each attack
 * type. The context names the animation or sequencer to play, allows interruption and sets a
 * predicate on the current FSM state and the grounded flag. The two ground attacks broadcast
 * EN_HERO_ATTACK_END when their state exits; trigger stay and exit do nothing.
 */
using UnityEngine;
using GALNELOR;

public class ChristmasSpriteObject : HeroObject
{
    public ChristmasSpriteObject(HeroModel model, Vector3 position)
        : base(model, position)
    {
        ISingleton<GameObjectManager>.Instance().AddAction(this);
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
                context.startActionName = ActionHelper.JumpAttack;
                context.endActionName = ActionHelper.JumpEnd;
                context.interrupt = true;
                // The air attack is accepted only from Jump or MoveLaunch while off the ground.
                // The lambda reads CurrentFSMState when it is called, not when the context is
                // built.
                context.predicate = () => { return (CurrentFSMState == FSMStateSet.Jump || CurrentFSMState == FSMStateSet.MoveLaunch) && !Controller.State.IsGrounded; };
                UpdateFSM(FSMStateSet.AirLaunch, context);
                break;
            case HeroStateType.Attack:
                FSMLaunchingContext launchingContext = new FSMLaunchingContext();
                launchingContext.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                launchingContext.interrupt = true;
                // The standing attack needs Idle, LongIdle or Jump plus ground contact.
                launchingContext.predicate = () => { return (CurrentFSMState == FSMStateSet.Idle || CurrentFSMState == FSMStateSet.LongIdle || CurrentFSMState == FSMStateSet.Jump) && Controller.State.IsGrounded; };
                launchingContext.OnExitDone = () => { Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END); };
                UpdateFSM(FSMStateSet.Launching, launchingContext);
                break;
            case HeroStateType.MovingAttack:
                FSMMoveLaunchContext moveLaunchContext = new FSMMoveLaunchContext();
                moveLaunchContext.actionName = ActionHelper.MoveAttack;
                moveLaunchContext.OnExitDone = () => { Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END); };
                moveLaunchContext.interrupt = true;
                // The moving attack needs the Move state while grounded.
                moveLaunchContext.predicate = () => { return CurrentFSMState == FSMStateSet.Move && Controller.State.IsGrounded; };
                UpdateFSM(FSMStateSet.MoveLaunch, moveLaunchContext);
                break;
            default:
                break;
        }
    }
}
