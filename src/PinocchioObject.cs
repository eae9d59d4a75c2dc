/*
 * Pinocchio's hero object registers itself with GameObjectManager when constructed and passes
 * trigger callbacks to the HeroObject base unchanged. StartAttack maps each attack request to an
 * FSM transition by building a context for MoveLaunch, Launching or AirLaunch. Each context
 * carries sequencer or action names, an interrupt flag, a predicate and exit or enter callbacks,
 * and is handed to UpdateFSM. Any other state type changes nothing.
 */
using UnityEngine;
using GALNELOR;

/// <summary>
/// The type Pinocchio object.
/// </summary>
public class PinocchioObject : HeroObject
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PinocchioObject"/> class.
    /// </summary>
    /// <param name="model">Hero model.</param>
    /// <param name="position">Hero object position.</param>
    public PinocchioObject(HeroModel model, Vector3 position)
        : base(model, position)
    {
        // Registration happens in the constructor, so each instance is added as soon as it is
        // created.
        ISingleton<GameObjectManager>.Instance().AddAction(this, 0);
    }

    /// <summary>
    /// Triggers the enter2 d.
    /// </summary>
    /// <param name="collider">The collider.</param>
    public override void TriggerEnter2D(Collider2D collider)
    {
        base.TriggerEnter2D(collider);
    }

    /// <summary>
    /// Trigger stay 2D, overrides the derived class at the core side.
    /// </summary>
    /// <returns>The stay2 d.</returns>
    /// <param name="colloder">Colloder.</param>
    public override void TriggerStay2D(Collider2D colloder)
    {
        base.TriggerStay2D(colloder);
    }

    /// <summary>
    /// Triggers the exit2 d.
    /// </summary>
    /// <param name="collider">The collider.</param>
    public override void TriggerExit2D(Collider2D collider)
    {
        base.TriggerExit2D(collider);
    }

    /// <summary>
    /// Starts the attack.
    /// </summary>
    /// <param name="stateType">State type.</param>
    public override void StartAttack(HeroStateType stateType)
    {
        switch (stateType)
        {
            case HeroStateType.MovingAttack:
                FSMMoveLaunchContext mctx = new FSMMoveLaunchContext();
                mctx.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.MoveAttack);
                mctx.interrupt = true;
                // The predicate is a delegate, so it reads the grounded state each time it is
                // called rather than when the context is built.
                mctx.predicate = delegate { return this.Controller.State.IsGrounded; };
                // On exit, attack-end listeners are notified first, and then the shared Attacking
                // flag is cleared.
                mctx.OnExitDone = delegate
                {
                    Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END);
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
                };
                this.UpdateFSM(FSMStateSet.MoveLaunch, mctx);
                break;
            case HeroStateType.Attack:
                FSMLaunchingContext ctx = new FSMLaunchingContext();
                ctx.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                ctx.interrupt = true;

                // CanAttack stays false from the end of state entry until exit finishes, which
                // blocks new attacks during the launch.
                ctx.OnEnterDone = delegate
                {
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = false;
                };

                ctx.OnExitDone = delegate
                {
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true;
                };

                // A ground attack is allowed only from Idle, LongIdle or Jump, and only while the
                // controller reports grounded.
                ctx.predicate = delegate
                {
                    return (this.CurrentFSMState == FSMStateSet.Idle
                    || this.CurrentFSMState == FSMStateSet.LongIdle
                    || this.CurrentFSMState == FSMStateSet.Jump) && this.Controller.State.IsGrounded;
                };

                this.UpdateFSM(FSMStateSet.Launching, ctx);
                break;
            case HeroStateType.AirAttack:
                FSMAirLaunchContext actx = new FSMAirLaunchContext();
                actx.actionName = ActionHelper.AirIdle;
                // The air attack plays the AirAttack sequencer as its start, AirIdle as its main
                // action and JumpEnd when it ends.
                actx.startSequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.AirAttack);
                actx.endActionName = ActionHelper.JumpEnd;
                actx.interrupt = true;
                actx.predicate = delegate
                {
                    // Allowed only from Jump or AirIdle while the controller reports not grounded.
                    return (this.CurrentFSMState == FSMStateSet.Jump || this.CurrentFSMState == FSMStateSet.AirIdle) && !this.Controller.State.IsGrounded;
                };
                this.UpdateFSM(FSMStateSet.AirLaunch, actx);
                break;
        }
    }
}
