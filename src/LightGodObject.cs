/*
 * A hero subclass whose attack picks a moving launch or a standing launch by horizontal speed. The
 * constructor adds it to the object manager's action list. Trigger-enter goes to HeroObject, but
 * stay and exit are empty, so the box-exit lever events that HeroObject sends are not sent for
 * this hero.
 */
using GALNELOR;
using UnityEngine;

/// <summary>
/// 圣光猫鱼类 (实体的数据部分)
/// </summary>
public class LightGodObject : HeroObject
{
    public LightGodObject(HeroModel model, Vector3 position) 
        : base(model, position)
    {
        ISingleton<GameObjectManager>.Instance().AddAction(this);
    }

    #region 生命周期方法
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
    #endregion

    #region 攻击函数

    /// <summary>
    /// 圣光猫鱼攻击函数(1.普通攻击 2.空中攻击 3.移动攻击)
    /// </summary>
    public override void StartAttack(HeroStateType stateType)
    {
        // An air attack becomes a moving attack above 100 horizontal speed and a standing attack
        // otherwise, so no separate air state is used. E.g. speed.x of -150 gives MovingAttack and
        // 80 gives Attack.
        if(stateType == HeroStateType.AirAttack)
        {
            if(Mathf.Abs(ISingleton<GameDataManager>.Instance().Hero.Controller.Speed.x) > 100f)
                stateType = HeroStateType.MovingAttack;
        }

        if (stateType == HeroStateType.AirAttack)
            stateType = HeroStateType.Attack;

        switch (stateType)
        {
            case HeroStateType.MovingAttack:
                {
                    FSMMoveLaunchContext context = new FSMMoveLaunchContext();
                    context.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.MoveAttack);
                    context.interrupt = true;
                    UpdateFSM(FSMStateSet.MoveLaunch, context);
                }
                break;
            case HeroStateType.Attack:
                {
                    FSMLaunchingContext context = new FSMLaunchingContext();
                    context.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                    context.interrupt = true;
                    // The predicate is false while the FSM is in MoveLaunch, so the standing
                    // launch is gated on no moving launch being current.
                    context.predicate = () =>
                    {
                        return CurrentFSMState != FSMStateSet.MoveLaunch;
                    };
                    // CanAttack is cleared on entering the launch state and restored on leaving
                    // it.
                    context.OnEnterDone = () =>
                    {
                        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = false;
                    };
                    context.OnExitDone = () =>
                    {
                        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true;
                    };
                    UpdateFSM(FSMStateSet.Launching, context);
                }
                break;
        }
    }
    #endregion
}
