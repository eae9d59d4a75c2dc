/*
 * A hero subclass with its own model offset. The constructor adds it to the object manager's
 * action list, and all trigger callbacks pass through to HeroObject. StartAttack maps an air
 * attack to an AirLaunch state and both ground attacks to a MoveLaunch, all using the same attack
 * sequencer.
 */
using GALNELOR;
using UnityEngine;

public class LittleRedCapObject : HeroObject
{
    public LittleRedCapObject(HeroModel model, Vector3 position)
        : base(model, position)
    {
        ISingleton<GameObjectManager>.Instance().AddAction(this);
        // Replaces the base offset's x of 30 with 35 for ChangeModelPosition.
        this.vecModelOffset = new Vector3(35f, 0, -500f);
    }

    #region 生命周期方法
    public override void TriggerEnter2D(Collider2D collider)
    {
        base.TriggerEnter2D(collider);
    }

    public override void TriggerStay2D(Collider2D collider)
    {
        base.TriggerStay2D(collider);
    }

    public override void TriggerExit2D(Collider2D collider)
    {
        base.TriggerExit2D(collider);
    }

    #endregion

    public override void StartAttack(HeroStateType stateType)
    {
        switch (stateType)
        {
            case HeroStateType.AirAttack:
                {
                    // The air launch applies only while the FSM is in Jump and the controller is
                    // not grounded; it plays the attack sequencer, holds AirIdle and ends with
                    // JumpEnd.
                    FSMAirLaunchContext context = new FSMAirLaunchContext();
                    context.actionName = ActionHelper.AirIdle;
                    context.startSequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                    context.endActionName = ActionHelper.JumpEnd;
                    context.interrupt = true;
                    context.predicate = () =>
                    {
                        return CurrentFSMState == FSMStateSet.Jump && !this.Controller.State.IsGrounded;
                    };
                    UpdateFSM(FSMStateSet.AirLaunch, context);
                    break;
                }
            case HeroStateType.Attack:
            case HeroStateType.MovingAttack:
                {
                    // Standing and moving attacks share this path, and CanAttack is blocked from
                    // entering the launch state until leaving it.
                    FSMMoveLaunchContext context = new FSMMoveLaunchContext();
                    context.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                    context.interrupt = true;
                    context.OnEnterDone = () => { ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = false; };
                    context.OnExitDone = () => { ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true; };
                    UpdateFSM(FSMStateSet.MoveLaunch, context);
                }
                break;
        }
    }
}
