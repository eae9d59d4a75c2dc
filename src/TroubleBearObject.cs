/*
 * Hero object that registers with the game object manager when built, sets a fixed model offset,
 * and turns attack requests into state-machine transitions. A moving attack enters MoveLaunch with
 * the move-attack sequencer; on exit it broadcasts the attack-end event and clears Attacking. A
 * standing attack enters Launching, clearing CanAttack on entry and setting it again on exit. An
 * air attack enters AirLaunch with the air-attack sequencer. Each of the three contexts carries a
 * predicate on the ground or air state.
 */
using GALNELOR;
using UnityEngine;

public class TroubleBearObject : HeroObject
{
    public TroubleBearObject(HeroModel model, Vector3 position) : base(model, position)
    {
        ISingleton<GameObjectManager>.Instance().AddAction(this, 0);

        vecModelOffset = new Vector3(40, 0, -500);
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
            case HeroStateType.MovingAttack:
            {
                var moveLaunchContext = new FSMMoveLaunchContext();

                moveLaunchContext.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.MoveAttack);
                moveLaunchContext.interrupt = true;
                
                // The moving attack predicate checks only that the hero is grounded, whatever the
                // current state.
                moveLaunchContext.predicate = () =>
                {
                    return Controller.State.IsGrounded;
                };
                moveLaunchContext.OnExitDone = () =>
                {
                    Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END);
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
                };

                UpdateFSM(FSMStateSet.MoveLaunch, moveLaunchContext);
            }
                break;
            case HeroStateType.Attack:
            {
                var launchingContext = new FSMLaunchingContext();
                launchingContext.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                launchingContext.interrupt = true;
                launchingContext.OnEnterDone = () =>
                {
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = false;
                };
                launchingContext.OnExitDone = () =>
                {
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true;
                };
                // The standing attack predicate needs a grounded hero in Idle, LongIdle or Jump; a
                // grounded hero in any other state fails it.
                launchingContext.predicate = () =>
                {
                    return (CurrentFSMState == FSMStateSet.Idle || CurrentFSMState == FSMStateSet.LongIdle || CurrentFSMState == FSMStateSet.Jump) && Controller.State.IsGrounded;
                };
            
                UpdateFSM(FSMStateSet.Launching,launchingContext);
            }
            break;
            case HeroStateType.AirAttack:
            {
                var airLaunchContext = new FSMAirLaunchContext();
            
                airLaunchContext.actionName = ActionHelper.AirIdle;
                airLaunchContext.startSequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.AirAttack);
                airLaunchContext.endActionName = ActionHelper.JumpEnd;

                airLaunchContext.interrupt = true;
                // The air attack predicate needs an airborne hero in Jump or AirIdle, a wider
                // check than the Jump-only one used for the snow queen.
                airLaunchContext.predicate = () =>
                {
                    return (CurrentFSMState == FSMStateSet.Jump || CurrentFSMState == FSMStateSet.AirIdle) && !Controller.State.IsGrounded;
                };
            
                UpdateFSM(FSMStateSet.AirLaunch, airLaunchContext);
            }
            break;
        }
    }
}
