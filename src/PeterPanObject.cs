/*
 * A hero object that registers itself with the object manager on construction, sets a model
 * offset, and maps attack commands to finite-state-machine launches. Each case of StartAttack
 * fills a context with a sequencer name, interrupt = true, and a predicate on the current state
 * and grounding, then calls UpdateFSM. Ground and moving attacks broadcast an attack-end event on
 * exit. All three trigger callbacks forward to HeroObject unchanged.
 */
using UnityEngine;
using GALNELOR;

public class PeterPanObject : HeroObject {
    public PeterPanObject(HeroModel model, Vector3 position)
        : base(model,position)
    {
        ISingleton<GameObjectManager>.Instance().AddAction(this, 0);
        // Assigned after the base constructor runs, so this value replaces whatever the base set
        // there.
        vecModelOffset = new Vector3(40, 0, -500);
    }

    public override void TriggerEnter2D(Collider2D collider)
    {
        base.TriggerEnter2D(collider);
    }

    public override void TriggerStay2D(Collider2D collider)
    {
        // Unlike handlers that leave stay and exit empty, this one keeps HeroObject's stay and
        // exit behavior.
        base.TriggerStay2D(collider);
    }

    public override void TriggerExit2D(Collider2D collider)
    {
        base.TriggerExit2D(collider);
    }

    //攻击指令调用
    public override void StartAttack(HeroStateType stateType)
    {
        // States other than these three leave the state machine untouched.
        switch (stateType)
        {
            case HeroStateType.AirAttack:
                {
                    FSMAirLaunchContext context = new FSMAirLaunchContext();
                    // The air attack holds AirIdle while the AirAttack sequencer plays, and then
                    // ends with JumpEnd.
                    context.actionName = GALNELOR.ActionHelper.AirIdle;
                    context.startSequencerName =GALNELOR.SequencerHelper.GetHeroSequencerName(SequencerHeroType.AirAttack);
                    context.endActionName = GALNELOR.ActionHelper.JumpEnd;
                    context.interrupt = true;
                    // Valid only while the hero is in Jump and not grounded.
                    context.predicate = ()=>{ return CurrentFSMState == FSMStateSet.Jump && !Controller.State.IsGrounded; };
                    UpdateFSM(FSMStateSet.AirLaunch, context);
                    break;
                }
            case HeroStateType.Attack:
                {
                    FSMLaunchingContext context = new FSMLaunchingContext();
                    context.interrupt = true;
                    context.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                    // The attack-end broadcast fires when the launch state finishes exiting.
                    context.OnExitDone = () => {
                        Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END);
                    };          
                    // Grounded Idle, LongIdle or Jump can start a standing attack.
                    context.predicate = ()=>{ return (CurrentFSMState == FSMStateSet.Idle || CurrentFSMState ==FSMStateSet.LongIdle ||  CurrentFSMState == FSMStateSet.Jump )&& Controller.State.IsGrounded ; };
                    UpdateFSM(FSMStateSet.Launching, context);
                    break;
                }
            case HeroStateType.MovingAttack:
                {
                    FSMMoveLaunchContext context = new FSMMoveLaunchContext();
                    context.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.MoveAttack);
                    context.interrupt = true;
                    context.OnExitDone = () => {
                        Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END);
                    };                    
                    // A moving attack needs the Move state while grounded.
                    context.predicate = ()=>{ return CurrentFSMState == FSMStateSet.Move && Controller.State.IsGrounded ; };
                    UpdateFSM(FSMStateSet.MoveLaunch, context);
                    break;
                }
        }
    }
}
