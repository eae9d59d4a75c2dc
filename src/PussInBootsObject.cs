using UnityEngine;
using GALNELOR;

/// <summary>
/// The type Puss in boots object.
/// </summary>
public class PussInBootsObject : HeroObject
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PussInBootsObject"/> class.
    /// </summary>
    /// <param name="model">Hero model. </param>
    /// <param name="position">Hero position. </param>
    public PussInBootsObject(HeroModel model, Vector3 position)
        : base(model, position)
    {
        ISingleton<GameObjectManager>.Instance().AddAction(this, 0);
    }

    /// <summary>
    /// Triggers the enter2 d.
    /// </summary>
    /// <param name="collider">The collider.</param>
    public override void TriggerEnter2D(Collider2D collider)
    {
        base.TriggerEnter2D(collider);

        vecModelOffset = new Vector3(60, 0, -500);
    }

    /// <summary>
    /// Trigger stay 2D, overrides the derived class at the core side.
    /// </summary>
    /// <returns>The stay2 d.</returns>
    /// <param name="collider">Colloder.</param>
    public override void TriggerStay2D(Collider2D collider)
    {
        base.TriggerStay2D(collider);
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
            case HeroStateType.AirAttack:
                FSMAirLaunchContext actx = new FSMAirLaunchContext();
                actx.actionName = ActionHelper.AirIdle;
                actx.startActionName = ActionHelper.JumpAttack;
                actx.endActionName = ActionHelper.JumpEnd;
                actx.interrupt = true;
                actx.predicate = delegate
                {
                    return (this.CurrentFSMState == FSMStateSet.Jump || this.CurrentFSMState == FSMStateSet.MoveLaunch) && !this.Controller.State.IsGrounded;
                };
                this.UpdateFSM(FSMStateSet.AirLaunch, actx);
                break;
            case HeroStateType.Attack:
                FSMLaunchingContext ctx = new FSMLaunchingContext();
                ctx.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                ctx.interrupt = true;
                ctx.predicate = delegate
                {
                    return (this.CurrentFSMState == FSMStateSet.Idle || this.CurrentFSMState == FSMStateSet.LongIdle
                    || this.CurrentFSMState == FSMStateSet.Jump) && this.Controller.State.IsGrounded;
                };
                ctx.OnExitDone = delegate
                {
                    Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END);
                };

                this.UpdateFSM(FSMStateSet.Launching, ctx);
                break;
            case HeroStateType.MovingAttack:
                FSMMoveLaunchContext mctx = new FSMMoveLaunchContext();
                mctx.actionName = ActionHelper.MoveAttack;
                mctx.OnExitDone = delegate
                {
                    Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END);
                };
                mctx.interrupt = true;
                mctx.predicate = delegate
                {
                    return this.CurrentFSMState == FSMStateSet.Move && this.Controller.State.IsGrounded;
                };
                this.UpdateFSM(FSMStateSet.MoveLaunch, mctx);
                break;
        }
    }

}
