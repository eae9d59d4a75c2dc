/*
 * Candy Annie hero. It registers with GameObjectManager, shifts her model offset and maps each
 * attack kind to its own FSM state. Each state has a predicate that decides whether the attack may
 * start. The air attack needs her airborne in Jump, MoveLaunch or AirIdle, the standing attack
 * needs her grounded in Idle, LongIdle or Jump, and the moving attack needs her grounded in Move.
 * The standing and moving attacks broadcast EN_HERO_ATTACK_END when their state exits, and the
 * moving attack also hides a model part while it plays.
 */
using UnityEngine;
using GALNELOR;

/// <summary>
/// 安妮
/// </summary>
public class CandyAnnieObject : HeroObject
{
    // VX ID
    private const int kHit = 8402;

    /// <summary>
    /// 南瓜糖对象初始化对象
    /// </summary>
    /// <param name="model">HeroModel对象数据</param>
    /// <param name="position">出生位置</param>
    public CandyAnnieObject(HeroModel model, Vector3 position)
        : base(model, position)
    {
        ISingleton<GameObjectManager>.Instance().AddAction(this, 0);

        // 安妮的Model中心点位置偏向了左侧，特殊设置一下
        vecModelOffset = new Vector3(45.0f, 0.0f, -500.0f);
    }

    /// <summary>
    /// 进入陷阱触发区域
    /// </summary>
    /// <param name="collider">陷阱碰撞体</param>
    public override void TriggerEnter2D(Collider2D collider)
    {
        base.TriggerEnter2D(collider);
    }

    /// <summary>
    /// 在陷阱触发区域
    /// </summary>
    /// <param name="collider">陷阱碰撞体</param>
    public override void TriggerStay2D(Collider2D collider)
    {
        base.TriggerStay2D(collider);
    }

    /// <summary>
    /// 退出陷阱触发区域
    /// </summary>
    /// <param name="collider">陷阱碰撞体</param>
    public override void TriggerExit2D(Collider2D collider)
    {
        base.TriggerExit2D(collider);
    }

    /// <summary>
    /// 角色开始攻击
    /// </summary>
    /// <param name="stateType">攻击类型</param>
    public override void StartAttack(HeroStateType stateType)
    {
        switch (stateType)
        {
            case HeroStateType.AirAttack:
                {
                    var context = new FSMAirLaunchContext();
                    context.actionName = ActionHelper.AirAttacking;
                    context.startActionName = ActionHelper.AirAttackStart;
                    context.interrupt = true;
                    // The air attack plays the AirAttackStart action and then AirAttacking instead
                    // of a sequencer. It sets no exit callback, so no attack-end event is sent for
                    // it.
                    context.predicate = () =>
                    {
                        return ((CurrentFSMState == FSMStateSet.Jump || CurrentFSMState == FSMStateSet.MoveLaunch || CurrentFSMState == FSMStateSet.AirIdle) && Controller.State.IsGrounded == false);
                    };
                    UpdateFSM(FSMStateSet.AirLaunch, context);
                }
                break;

            case HeroStateType.Attack:
                {
                    var context = new FSMLaunchingContext();
                    context.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                    context.interrupt = true;
                    context.predicate = () =>
                    {
                        // Jump is allowed here only while grounded. The air attack requires Jump
                        // while not grounded, so for the same state the two predicates never both
                        // pass.
                        return ((CurrentFSMState == FSMStateSet.Idle || CurrentFSMState == FSMStateSet.LongIdle || CurrentFSMState == FSMStateSet.Jump) && Controller.State.IsGrounded == true);
                    };
                    context.OnExitDone = () =>
                    {
                        Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END);
                    };
                    UpdateFSM(FSMStateSet.Launching, context);
                }
                break;

            case HeroStateType.MovingAttack:
                {
                    // Object004 is hidden while the moving-attack sequencer plays. Its lookup may
                    // return null, and the code then skips both the hiding and the later reshow.
                    Transform t = Obj.transform.Find("Model").transform.Find("Object004");
                    if (t != null)
                    {
                        t.gameObject.SetActive(false);
                    }
                    var context = new FSMMoveLaunchContext();
                    context.sequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.MoveAttack);
                    context.OnExitDone = () => {
                        if (t != null)
                        {
                            // The part is shown again one frame after the state exits, through the
                            // frame scheduler. The attack-end event is broadcast right away,
                            // before that frame passes.
                            FrameScheduler<FrameScheduler>.Start(1, () => {
                                t.gameObject.SetActive(true);
                            });
                        }
                        Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_END);
                    };
                    context.interrupt = true;
                    context.predicate = () =>
                    {
                        return (CurrentFSMState == FSMStateSet.Move && Controller.State.IsGrounded == true);
                    };
                    UpdateFSM(FSMStateSet.MoveLaunch, context);
                }
                break;
        }
    }
}
