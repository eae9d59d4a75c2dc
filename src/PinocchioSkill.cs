/*
 * Runs Pinocchio's melee attack through a BoxCollider2D on the same GameObject, which is enabled
 * only during the hit window. Attack picks an idle attack for a grounded hero moving slower than
 * 200 on x, or else the moving/air attack, and keeps the chosen coroutine in AttackCoroutine_.
 * Both coroutines hold _IsCanAttack false until the window opens, then clear Attacking and set
 * AttackFinished. After SkillDuration they restore AttackEnabled and reset the broken nature
 * counters. CloseAttack cancels an attack on the attack-out event and on enable or disable.
 * OnTriggerEnter2D turns hits into kill or nature events and briefly slows the hero's animation.
 */
using UnityEngine;

using System.Collections;
using GALNELOR;

/// <summary>
/// Pinocchio skill.
/// </summary>
public class PinocchioSkill : MonoBehaviour
{
    public float AttackAnimatorDuration = 0.1f;
    public float SkillDuration = 2.0f;
    public float IdleAttackWaitTime = 0.3f;

    /// <summary>
    /// Hero animation speed applied for ControlTime seconds after each hit; ControlTimeAnim then
    /// restores 1.
    /// </summary>
    public float AttackObjectAnimSpeed = 0.5f;

    public LayerMask CollisionMask;
    public GameObject Owner;
    /// <summary>
    /// False from the start of an attack coroutine until its hit window opens; Attack ignores
    /// events while it is false.
    /// </summary>
    protected bool _IsCanAttack = true;
    /// <summary>
    /// Horizontal speed given to a grounded hero for the moving attack and reset once the hit
    /// window ends.
    /// </summary>
    public float MoveAttackHorizontalSpeed = 300f;
    /// <summary>
    /// Delay after CloseAttack before CanAttack is set back to true.
    /// </summary>
    public float GroundWaitTime = 0.5f;
    public float ControlTime = 0.1f;

    /// <summary>
    /// Hit box, kept disabled except during an attack's hit window.
    /// </summary>
    private BoxCollider2D colider_;

    /// <summary>
    /// The running attack coroutine, kept so a new Attack or CloseAttack can stop it.
    /// </summary>
    private Coroutine AttackCoroutine_;
    /// <summary>
    /// The running slowdown coroutine, restarted on every hit so the slowdown lasts ControlTime
    /// after the latest hit.
    /// </summary>
    private Coroutine AnimCoroutine_;
    /// <summary>
    /// True from an idle attack's hit window until its SkillDuration wait ends; CloseAttack does
    /// nothing while it is set.
    /// </summary>
    private bool IsIdleAttack;
    private void OnEnable()
    {
        _IsCanAttack = true;
        colider_ = this.gameObject.GetComponent<BoxCollider2D>();
        Messenger.AddListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.AddListener(CloseAttack, SystemEventType.EN_HERO_ATTACK_OUT);
        // The hero may not exist yet when the component is enabled, so the reset runs only when it
        // does.
        if (ISingleton<GameDataManager>.Instance().Hero != null)
        {
            ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = false;
            CloseAttack();

        }
    }


    private void OnDisable()
    {
        Messenger.RemoveListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.RemoveListener(CloseAttack, SystemEventType.EN_HERO_ATTACK_OUT);
        if (ISingleton<GameDataManager>.Instance().Hero != null)
        {
            ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = false;
            CloseAttack();
            // CanAttack is set directly here rather than through WaitCanAttacking, which
            // CloseAttack starts only while the object is active in the hierarchy.
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true;
        }
    }




    private void Attack()
    {

        if (!_IsCanAttack)
            return;
        ISingleton<GameDataManager>.Instance().Hero.Player.ResetPlayerHorizontalSpeed();
        // A repeated attack stops the previous coroutine, so that coroutine's later steps,
        // including its final AttackEnabled restore, give way to the new one.
        if (AttackCoroutine_ != null)
        {
            StopCoroutine(AttackCoroutine_);
        }
        IsIdleAttack = false;
        colider_.enabled = false;
        // For example, a grounded hero with speed.x of -150 gets the idle attack, while speed.x of
        // 250 or any airborne state takes the moving/air path.
        if (Mathf.Abs(ISingleton<GameDataManager>.Instance().Hero.Controller.Speed.x)<200 && ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded)
        {
            AttackCoroutine_ = StartCoroutine(AttackIdleEnd(IdleAttackWaitTime));
        }
        else
        {
            AttackCoroutine_ = StartCoroutine(AttackEnd(AttackAnimatorDuration));
        }
    }


    private IEnumerator AttackEnd(float time)
    {
        if (ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded)
        {
            // Only a grounded hero gets the dash speed; in the air, horizontal speed stays as
            // reset by Attack.
            ISingleton<GameDataManager>.Instance().Hero.Player.ChangePlayerHorizontalSpeed(MoveAttackHorizontalSpeed);
        }
        // During this 0.3 s wind-up the collider is off and new Attack events are ignored.
        _IsCanAttack = false;
        yield return new WaitForSeconds(0.3f);
        // The grounded state is checked again after the wind-up, so leaving the ground during it
        // gives the air sound and no dash flag.
        if (ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded)
        {
            ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = true;
            ISingleton<SoundManager>.Instance().PlayAudio("effect_pinocchio_moveattack", false);
        }

        else
        {
            ISingleton<SoundManager>.Instance().PlayAudio("effect_pinocchio_airattack", false);
        }
        colider_.enabled = true;
        _IsCanAttack = true;
        // The hit window lasts time - 0.1 seconds; with the default AttackAnimatorDuration of 0.1,
        // that wait is zero.
        yield return new WaitForSeconds(time - 0.1f);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.ResetPlayerHorizontalSpeed();
        if (ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded)
        {
            ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = false;
        }
        colider_.enabled = false;

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        yield return new WaitForSeconds(SkillDuration);
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        // After the cooldown, the broken nature counters are refreshed and the count is reset to
        // 0.
        ISingleton<UserInfoMgr>.Instance().refreshNatureBrokenNumer();
        ISingleton<UserInfoMgr>.Instance().BrokenNatureObj = 0;
    }


    private IEnumerator AttackIdleEnd(float time)
    {
        _IsCanAttack = false;
        // The idle wind-up is 0.35 s; the window then lasts time - 0.25, which is 0.05 s with the
        // default IdleAttackWaitTime of 0.3.
        yield return new WaitForSeconds(0.35f);
        ISingleton<SoundManager>.Instance().PlayAudio("effect_pinocchio_attack", false);
        colider_.enabled = true;
        _IsCanAttack = true;
        IsIdleAttack = true;
        yield return new WaitForSeconds(time - 0.25f);

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        yield return new WaitForSeconds(SkillDuration);
        IsIdleAttack = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        ISingleton<UserInfoMgr>.Instance().refreshNatureBrokenNumer();
        ISingleton<UserInfoMgr>.Instance().BrokenNatureObj = 0;
    }

    private void CloseAttack()
    {

        // No cancel happens during a dash attack, while an idle attack is between its window and
        // the end of its cooldown, or when attacks are already enabled.
        if (ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack || ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled ||IsIdleAttack)
            return;
        // StopCoroutine is called only while the object is active in the hierarchy.
        if (AttackCoroutine_ != null && this.gameObject.activeInHierarchy)
        {
            StopCoroutine(AttackCoroutine_);
        }
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.ResetPlayerHorizontalSpeed();
        colider_.enabled = false;
        _IsCanAttack = true;
        IsIdleAttack = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        // CanAttack is cleared here and restored by WaitCanAttacking after GroundWaitTime, 0.5 s
        // with the default.
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = false;
        if (this.gameObject.activeInHierarchy == true)
        {
            StartCoroutine(WaitCanAttacking());
        }

    }

    private IEnumerator WaitCanAttacking()
    {
        yield return new WaitForSeconds(GroundWaitTime);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true;
    }
    /// <summary>
    /// Raises the trigger enter2 d event.
    /// </summary>
    /// <param name="collider">Collider.</param>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Layer test: a collider on layer 8 is checked against bit 1 << 8 = 256 of the mask, and a
        // zero result ignores the collider.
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
            // An enemy hit reports the enemy object and Owner with the normal-attack-hit code,
            // then restarts the slowdown.
            Messenger.Broadcast(SystemEventType.EN_KILL_ENEMY, ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject), Owner, OperationStateCode.ScNormalAttackHit);
            if (AnimCoroutine_ != null)
                StopCoroutine(AnimCoroutine_);
            AnimCoroutine_ = StartCoroutine(ControlTimeAnim(ControlTime));
        }
        else if (collider.gameObject.CompareTag("Nature"))
        {
            Messenger.Broadcast(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject), ISingleton<GameDataManager>.Instance().Hero);
            // Sets the slowed speed at once; ControlTimeAnim sets it again and later restores it.
            ISingleton<GameDataManager>.Instance().Hero.Player.AnimationSpeed = AttackObjectAnimSpeed;
            if (AnimCoroutine_ != null)
                StopCoroutine(AnimCoroutine_);
            AnimCoroutine_ = StartCoroutine(ControlTimeAnim(ControlTime));
        }
        else if (collider.gameObject.CompareTag("NatureParent") && collider.transform.parent.gameObject)
        {
            // For NatureParent colliders, the nature object is looked up from the collider's
            // parent rather than from the collider itself.
            Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.transform.parent.gameObject), ISingleton<GameDataManager>.Instance().Hero);
            if (AnimCoroutine_ != null)
                StopCoroutine(AnimCoroutine_);
            AnimCoroutine_ = StartCoroutine(ControlTimeAnim(ControlTime));
        }


    }

    private IEnumerator ControlTimeAnim(float time)
    {
        ISingleton<GameDataManager>.Instance().Hero.Player.AnimationSpeed = AttackObjectAnimSpeed;
        yield return new WaitForSeconds(time);
        // A coroutine stopped before this line leaves the speed slowed, so the replacement
        // coroutine started on each hit is what returns it to 1.
        ISingleton<GameDataManager>.Instance().Hero.Player.AnimationSpeed = 1f;
    }
}
