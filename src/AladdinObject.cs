/*
 * Aladdin hero. It registers itself with GameObjectManager when created and turns all three attack
 * kinds (standing, air and moving) into the same air-launch FSM state. That state plays the attack
 * sequencer and ends with the jump-end action. Trap stay and exit events are ignored, and trap
 * enter is passed to the base hero.
 */
using GALNELOR;
using UnityEngine;

public class AladdinObject : HeroObject
{
    /// <summary>
    /// AladdinObject 的构造方法
    /// </summary>
    /// <param name="model">HeroModel对象数据</param>
    /// <param name="position">初始化的位置</param>
    public AladdinObject(HeroModel model, Vector3 position)
        : base(model, position)
    {
       
        // Registered with 0 as the second argument, the same value CandyAnnieObject uses.
        ISingleton<GameObjectManager>.Instance().AddAction(this, 0);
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
    /// <param name="colloder">陷阱碰撞体</param>
    public override void TriggerStay2D(Collider2D colloder)
    {
    }

    /// <summary>
    /// 退出陷阱触发区域
    /// </summary>
    /// <param name="collider">陷阱碰撞体</param>
    public override void TriggerExit2D(Collider2D collider)
    {
    }

    /// <summary>
    /// 角色开始攻击
    /// </summary>
    /// <param name="stateType">攻击类型</param>
    public override void StartAttack(HeroStateType stateType)
    {
        switch (stateType)
        {
            case HeroStateType.Attack:
            case HeroStateType.AirAttack:
            case HeroStateType.MovingAttack:
                {
                    var context = new FSMAirLaunchContext();
                    context.actionName = ActionHelper.AirAttack;
                    context.startSequencerName = SequencerHelper.GetHeroSequencerName(SequencerHeroType.Attack);
                    context.endActionName = ActionHelper.JumpEnd;
                    // Any other stateType falls out of the switch and starts no attack.
                    context.interrupt = true;
                    UpdateFSM(FSMStateSet.AirLaunch, context);
                }
                break;
        }
    }
}
