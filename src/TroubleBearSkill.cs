/*
 * Unity component for a melee skill that hits through its own trigger collider. On the hero attack
 * event it picks a standing strike or a dash strike from the hero's speed and dash flag, then
 * opens the collider for a hit window. Enemies and nature objects it touches are reported through
 * Messenger broadcasts. Both strikes write shared player flags and attack permission on the
 * GameDataManager singleton, and CloseAttack undoes them when a dash-out event arrives. Update
 * counts down a 0.4 s lock after a dash strike, and flip events pick which of two directional
 * effects plays.
 */
using GALNELOR;
using UnityEngine;
using System.Collections;

public class TroubleBearSkill : MonoBehaviour
{
    /// <summary>
    /// Layers the trigger reacts to; colliders on other layers are ignored.
    /// </summary>
    public LayerMask CollisionMask;

    public GameObject Owner;

    /// <summary>
    /// Collider on this object, fetched on first enable; only a strike's hit window enables it.
    /// </summary>
    private Collider2D colider_;
    private Coroutine AttackCoroutine_;
    /// <summary>
    /// True while the standing strike runs; CloseAttack leaves the strike alone while this is set.
    /// </summary>
    bool IsIdleAttack = false;

    private int nCurrTimeMilliSecond = 0;

    public float AttackAnimatorDuration = 0.1f;
    public float SkillDuration = 2.0f;
    public float IdleAttackWaitTime = 0.3f;
    private float nMoveAttackWaitTime = 0.4f;

    System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

    public ParticleSystem leftEffectPrefab;
    public ParticleSystem rightEffectPrefab;
    /// <summary>
    /// Multiplied by the hero's X scale, so a negative scale reverses the dash.
    /// </summary>
    public Vector2 DashSpeed = Vector2.zero;

    /// <summary>
    /// Seconds left before another attack event is accepted.
    /// </summary>
    private float fEscapeTime = 0;
    private bool bIsHeroFacingRight = true;
    /// <summary>
    /// Once set, the effect point children are not mirrored again.
    /// </summary>
    private bool bIsEffectPointFlipped = false;

    void OnEnable()
    {
        if (colider_ == null)
        {
            colider_ = this.gameObject.GetComponent<Collider2D>();
        }
        Messenger.AddListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.AddListener(CloseAttack, SystemEventType.EN_HERO_DASH_OUT);
        Messenger.AddListener<bool>(OnHeroFlip, SystemEventType.EN_ON_HERO_FLIP);
        Messenger.AddListener<BaseObject, string, string[]>(OnEventPost, SystemEventType.EN_ON_EVENT_POST);
        // When a hero exists at enable time, the dash flag is cleared and CloseAttack resets any
        // earlier strike state.
        if (ISingleton<GameDataManager>.Instance().Hero != null)
        {
            ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = false;
            CloseAttack();
        }

    }

    void OnDisable()
    {
        Messenger.RemoveListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.RemoveListener(CloseAttack, SystemEventType.EN_HERO_DASH_OUT);
        Messenger.RemoveListener<bool>(OnHeroFlip, SystemEventType.EN_ON_HERO_FLIP);
        Messenger.RemoveListener<BaseObject, string, string[]>(OnEventPost, SystemEventType.EN_ON_EVENT_POST);
    }

    /// <summary>
    /// For any event posted by a TroubleBearObject while the owner faces left, every descendant of
    /// Point/EffectPoint except the point itself gets its local Z negated, so a child at z 2 moves
    /// to z -2.
    /// </summary>
    void OnEventPost(BaseObject owner, string eventName, string[] context)
    {
        if (owner is TroubleBearObject)
        {
            Transform pointEffect = Owner.transform.FindChild("Point/EffectPoint");
            if (pointEffect != null)
            {
                if (Owner.transform.localScale.x < 0f && !bIsEffectPointFlipped)
                {
                    Transform[] trans = pointEffect.GetComponentsInChildren<Transform>();
                    for (int i = 0; i < trans.Length; i++)
                    {
                        if (trans[i] == pointEffect)
                        {
                            continue;
                        }
                        trans[i].localPosition = new Vector3(trans[i].localPosition.x, trans[i].localPosition.y, -trans[i].localPosition.z);
                    }
                    bIsEffectPointFlipped = true;
                }
            }
        }
    }

    void Update()
    {
        // Once the timer runs out it is clamped to zero, and each frame after that clears
        // Attacking unless a dash strike is running.
        if (fEscapeTime > 0)
        {
            fEscapeTime -= Time.deltaTime;
        }
        else
        {
			fEscapeTime = 0;
            if (!ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove)
            {
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
            }

        }
    }

    void Attack()
    {
        // Any nonzero timer rejects the event, including the one frame where Update has left it
        // slightly negative.
        if (fEscapeTime != 0f)
        {
            return;
        }
        if ((AttackCoroutine_ != null))
        {
            StopCoroutine(AttackCoroutine_);
        }
        IsIdleAttack = false;

        colider_.enabled = false;
        // Speed below 100 without a dash gives a standing strike. A grounded hero at 200 or more,
        // or one already dashing, gets a dash strike and a 0.4 s lock. Other cases, such as speed
        // 150, fall back to the standing strike.
        if (Mathf.Abs(ISingleton<GameDataManager>.Instance().Hero.Controller.Speed.x) < 100f && !ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove)
        {
            AttackCoroutine_ = StartCoroutine(AttackIdleEnd(IdleAttackWaitTime));
        }
        else if (ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded && Mathf.Abs(ISingleton<GameDataManager>.Instance().Hero.Controller.Speed.x) >= 200f)
        {
            AttackCoroutine_ = StartCoroutine(AttackMoveEnd(AttackAnimatorDuration));
            fEscapeTime = 0.4f;
        }
        else if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove)
        {
            AttackCoroutine_ = StartCoroutine(AttackMoveEnd(AttackAnimatorDuration));
            fEscapeTime = 0.4f;
        }
        else
        {
            AttackCoroutine_ = StartCoroutine(AttackIdleEnd(IdleAttackWaitTime));
        }


    }

    /// <summary>
    /// Shows only the effect group on the facing side and restarts its particles.
    /// </summary>
    void OnHeroFacingChange(bool bFacingRight)
    {
        if (bFacingRight)
        {
            leftEffectPrefab.transform.parent.gameObject.SetActive(false);
            rightEffectPrefab.transform.parent.gameObject.SetActive(true);
            rightEffectPrefab.Stop();
            rightEffectPrefab.Play();

        }
        else
        {
            leftEffectPrefab.transform.parent.gameObject.SetActive(true);
            rightEffectPrefab.transform.parent.gameObject.SetActive(false);
            leftEffectPrefab.Stop();
            leftEffectPrefab.Play();
        }
    }

    /// <summary>
    /// The facing is always stored for the next dash, but the effect switches now only during a
    /// dash strike.
    /// </summary>
    void OnHeroFlip(bool isFacingRight)
    {
        bIsHeroFacingRight = isFacingRight;
        if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove)
        {
            OnHeroFacingChange(bIsHeroFacingRight);
        }
    }

    /// <summary>
    /// After a 0.1 s wind-up, sets the dash speed and opens the hit window for time minus 0.1 s. It
    /// then resets the flags and speed, and gives back attack permission SkillDuration later.
    /// </summary>
    IEnumerator AttackMoveEnd(float time)
    {
        yield return new WaitForSeconds(0.1f);
        OnHeroFacingChange(bIsHeroFacingRight);
        ISingleton<SoundManager>.Instance().PlayAudio("effect_lightgod_moveattack", false, true);

        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
        // With DashSpeed (800, 0) and an X scale of -1, the hero moves at (-800, 0).
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = DashSpeed * ISingleton<GameDataManager>.Instance().Hero.Obj.transform.localScale.x;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = true;

        colider_.enabled = true;

        yield return new WaitForSeconds(time - 0.1f);

        rightEffectPrefab.Stop();
        leftEffectPrefab.Stop();

        leftEffectPrefab.transform.parent.gameObject.SetActive(false);
        rightEffectPrefab.transform.parent.gameObject.SetActive(false);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;

        yield return new WaitForSeconds(SkillDuration);

        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
    }

    /// <summary>
    /// After a fixed 0.3 s wind-up, the hit window lasts time minus 0.25, which is 0.05 s with the
    /// default IdleAttackWaitTime of 0.3. Gravity is off and body state is on only during that
    /// window.
    /// </summary>
    IEnumerator AttackIdleEnd(float time)
    {
        IsIdleAttack = true;
        yield return new WaitForSeconds(0.3f);
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = true;
        ISingleton<SoundManager>.Instance().PlayAudio("effect_lightgod_attack", false, true);
        colider_.enabled = true;
        yield return new WaitForSeconds(time - 0.25f);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;
        IsIdleAttack = false;

        yield return new WaitForSeconds(SkillDuration);

        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
    }

    /// <summary>
    /// If the attack has finished, only permission is restored, and a running standing strike is
    /// left alone. Otherwise the dash coroutine and its effects are stopped, and the flags,
    /// collider and extra speed are reset.
    /// </summary>
    void CloseAttack()
    {
        if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
            return;
        }
        else if (IsIdleAttack)
        {
            return;
        }
        if (AttackCoroutine_ != null)
        {
            StopCoroutine(AttackCoroutine_);
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillingDashingCanJumpOrMove = false;
            if(rightEffectPrefab != null && leftEffectPrefab != null)
            {
                rightEffectPrefab.Stop();
                leftEffectPrefab.Stop();
                leftEffectPrefab.transform.parent.gameObject.SetActive(false);
                rightEffectPrefab.transform.parent.gameObject.SetActive(false);
            }
            
        }
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        colider_.enabled = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillDashing = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = false;
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // A collider on layer 8 passes only if bit 256 is set in the mask.
        if ((CollisionMask.value & (1 << collider.gameObject.layer)) == 0)
            return;

        if (collider.gameObject == Owner)
            return;

        if (collider.gameObject.CompareTag("Enemy"))
        {
            Messenger.Broadcast<EnemyObject, GameObject, OperationStateCode>(SystemEventType.EN_KILL_ENEMY, ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject), Owner, OperationStateCode.ScNormalAttackHit);
        }
        else if (collider.gameObject.CompareTag("Nature"))
        {
            Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject), ISingleton<GameDataManager>.Instance().Hero);
        }
		else if (collider.gameObject.CompareTag ("NatureParent"))
		{
			// For the NatureParent tag, the nature object is looked up from the collider's parent
			// GameObject.
			Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject.transform.parent.gameObject), ISingleton<GameDataManager>.Instance().Hero);
		}
    }
}
