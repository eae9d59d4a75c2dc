/*
 * Drives the hero's attack skill. On the hero-attack event it picks a standing or a dashing attack
 * by the hero's horizontal speed, and during the active window it enables its own trigger collider
 * so that touched enemies and nature objects get kill or collision events. Both coroutines have
 * the same shape: a short lead-in, hero flags set and the collider enabled, a wait, the flags
 * cleared, then SkillDuration more before attacks are re-enabled and the broken-nature count is
 * reset. The dash-out event calls CloseAttack, which cuts a dash attack short but leaves a
 * standing attack running. AttackCoroutine_ and IsIdleAttack let a new attack or a dash-out stop
 * the previous one.
 */
using System.Collections;
using UnityEngine;
using GALNELOR;

/// <summary>
/// 圣光猫鱼的技能
/// </summary>
public class LightGodSkill : MonoBehaviour
{
    #region 属性
    /// <summary>
    /// Only layers set in this mask are handled by the trigger.
    /// </summary>
    public LayerMask CollisionMask;
    /// <summary>
    /// Contacts with Owner are ignored, and Owner is passed as the attacker in kill events.
    /// </summary>
    public GameObject Owner;
    private Collider2D colider_;

    /// <summary>
    /// 攻击动作的持续时间
    /// </summary>
    public float AttackAnimatorDuration = 0.1f;

    /// <summary>
    /// 技能持续时间
    /// </summary>
    public float SkillDuration = 2.0f;

    /// <summary>
    /// 等待时间
    /// </summary>
    public float IdleAttackWaitTime = 0.3f;

    /// <summary>
    /// 冲刺速度
    /// </summary>
    public Vector2 DashSpeed = Vector2.zero;

    private Coroutine AttackCoroutine_;

    /// <summary>
    /// True from the start of AttackIdleEnd until its active window ends, and CloseAttack returns
    /// early while it is set.
    /// </summary>
    private bool IsIdleAttack = false;

    #endregion

    #region 生命周期方法
    void OnEnable()
    {
        if (colider_ == null)
        {
            this.colider_ = this.gameObject.GetComponent<Collider2D>();
        }

        Messenger.AddListener(this.Attack,SystemEventType.EN_HERO_ATTACK);
        Messenger.AddListener(this.CloseAttack, SystemEventType.EN_HERO_DASH_OUT);

        // On enable with a hero present, dash-attack mode is cleared and CloseAttack settles the
        // hero's attack flags.
        if (ISingleton<GameDataManager>.Instance().Hero != null)
        {
            ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = false;
            CloseAttack();
        }
    }

    void OnDisable()
    {
        Messenger.RemoveListener(this.Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.RemoveListener(this.CloseAttack, SystemEventType.EN_HERO_DASH_OUT);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // A bit test on the collider's layer: layer 8 needs bit 1 << 8 = 256 set in the mask.
        if ((CollisionMask.value & (1 << collider.gameObject.layer)) == 0)
        {
            return;
        }

        if (collider.gameObject == Owner)
        {
            return;
        }

        if (collider.gameObject.CompareTag("Enemy"))
        {
            Messenger.Broadcast<EnemyObject, GameObject, OperationStateCode>(SystemEventType.EN_KILL_ENEMY,
                ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject),
                Owner, OperationStateCode.ScNormalAttackHit);
        }
        else if (collider.gameObject.CompareTag("Nature"))
        {
            // Nature hits are credited to the current hero from GameDataManager, not to Owner.
            Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT,
               ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject),
                ISingleton<GameDataManager>.Instance().Hero);
        }        
        else if(collider.gameObject.CompareTag("NatureParent"))
        {
            //先获取自然对象对象。
            Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT,
              ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.transform.parent.gameObject),
               ISingleton<GameDataManager>.Instance().Hero);
        }
    }
    #endregion

    #region 攻击持续时间
    void Attack()
    {
        // A new attack stops the previous coroutine, whose later steps then never run; a dash
        // still in progress has its flag and extra speed cleared here instead.
        if (AttackCoroutine_ != null)
        {
            StopCoroutine(AttackCoroutine_);
            if (!IsIdleAttack && ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillDashing)
            {
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillDashing = false;
                ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;
            }
            IsIdleAttack = false;
        }

        // The collider stays off until the chosen coroutine's lead-in has passed.
        colider_.enabled = false;
        // The same 100 threshold as LightGodObject.StartAttack: e.g. speed.x 50 gives the standing
        // attack lasting IdleAttackWaitTime, and 150 gives the dash lasting
        // AttackAnimatorDuration.
        if (Mathf.Abs(ISingleton<GameDataManager>.Instance().Hero.Controller.Speed.x) < 100f)
        {
            AttackCoroutine_ = StartCoroutine(AttackIdleEnd(IdleAttackWaitTime));
        }
        else
        {
            AttackCoroutine_ = StartCoroutine(AttackMoveEnd(AttackAnimatorDuration));
        }
    }

    IEnumerator AttackMoveEnd(float time)
    {
        #region 修改攻击等待时间为0.1s
        yield return new WaitForSeconds(0.1f);
        ISingleton<SoundManager>.Instance().PlayAudio("effect_lightgod_moveattack", false, true);
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
        // The dash velocity is DashSpeed times the hero's x scale, so a negative scale reverses
        // it; e.g. DashSpeed (800, 0) with scale -1 gives (-800, 0).
        ISingleton<GameDataManager>.Instance().Hero.Controller.
            OtherSpeed = DashSpeed * ISingleton<GameDataManager>.Instance().Hero.Obj.transform.localScale.x;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillDashing = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = true;
        colider_.enabled = true;
        #endregion
        // The active window after the 0.1 s lead-in is time - 0.1; e.g. 0.5 gives 0.4 seconds.
        yield return new WaitForSeconds(time - 0.1f);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillDashing = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = false;
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;

        // Permission and the broken-nature count reset only after SkillDuration, whereas
        // CloseAttack re-enables attacks at once.
        yield return new WaitForSeconds(SkillDuration);
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        //reflash nature broken number
        ISingleton<UserInfoMgr>.Instance().refreshNatureBrokenNumer();
        ISingleton<UserInfoMgr>.Instance().BrokenNatureObj = 0;
    }

    IEnumerator AttackIdleEnd(float time)
    {
        #region 修改攻击等待时间为0.01s
        IsIdleAttack = true;
        // The standing attack keeps the hero in place, with gravity ignored and body state on, for
        // time seconds after a 0.01 s lead-in.
        yield return new WaitForSeconds(0.01f);
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = true;
        ISingleton<SoundManager>.Instance().PlayAudio("effect_lightgod_attack", false, true);
        colider_.enabled = true;
        #endregion
        yield return new WaitForSeconds(time);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;
        IsIdleAttack = false;
        yield return new WaitForSeconds(SkillDuration);
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        //reflash nature broken number
        ISingleton<UserInfoMgr>.Instance().refreshNatureBrokenNumer();
        ISingleton<UserInfoMgr>.Instance().BrokenNatureObj = 0;
    }

    void CloseAttack()
    {
        // An attack that has already finished only gets its permission restored, and a running
        // standing attack is never cancelled here.
        if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
            return;
        }
        if (IsIdleAttack)
        {
            return;
        }
        // Otherwise a dash attack is cut off: its coroutine stops and every flag it would have
        // cleared is cleared here, along with permission.
        if (AttackCoroutine_ != null)
        {
            StopCoroutine(AttackCoroutine_);
        }

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillDashing = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;
    }
    #endregion
}
