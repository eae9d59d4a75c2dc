/*
 * Hero object that registers itself with the game object manager when built and turns attack
 * requests into state-machine transitions. Ground and moving attacks both enter Launching with the
 * attack sequencer, and air attacks enter AirLaunch. The Launching callbacks clear the player's
 * CanAttack flag on entry and set it again on exit. Trigger stay and exit do nothing, and trigger
 * enter only calls the base.
 */
using GALNELOR;
using UnityEngine;

public class SnowQueenObject : HeroObject
{
    public SnowQueenObject(HeroModel model, Vector3 position) : base(model, position)
    {
        ISingleton<GameObjectManager>.Instance().AddAction(this, 0);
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
        // A state type other than these three cases leaves the state machine unchanged.
        switch (stateType)
        {
            case HeroStateType.Attack:
            case HeroStateType.MovingAttack:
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
                UpdateFSM(FSMStateSet.Launching,launchingContext);
            }
                break;
            case HeroStateType.AirAttack:
            {
                var airLaunchContext = new FSMAirLaunchContext();
            
                airLaunchContext.actionName = ActionHelper.AirIdle;
                airLaunchContext.startSequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                airLaunchContext.endActionName = ActionHelper.JumpEnd;

                airLaunchContext.interrupt = true;
                // The air launch predicate needs the Jump state and an airborne hero; the
                // Launching context above sets no predicate.
                airLaunchContext.predicate = () =>
                {
                    return CurrentFSMState == FSMStateSet.Jump && !Controller.State.IsGrounded;
                };
            
                UpdateFSM(FSMStateSet.AirLaunch, airLaunchContext);
            }
                break;
        }
    }
}
