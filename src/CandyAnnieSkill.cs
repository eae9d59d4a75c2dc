/*
 * Drives a hero's attack from message events: EN_HERO_ATTACK picks a standing shot, a dashing
 * attack or an air attack from the hero's grounded state and horizontal speed, and
 * EN_HERO_ATTACK_OUT cancels the attack. Each path runs as one coroutine held in AttackCoroutine_.
 * That coroutine spawns a CandyAnnieProjectile and writes the hero's shared BehaviorState and
 * Permissions flags through GameDataManager. _IsCanAttack blocks new attacks while a timeline or
 * air attack runs, and IsAttackFinished_ marks the cooldown after the shot. During a dash the
 * object's own BoxCollider2D is switched on, so OnTriggerEnter2D reports the enemies and nature
 * objects the body touches.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class CandyAnnieSkill : MonoBehaviour
{   
    /// <summary>
    /// OnTriggerEnter2D skips this object and sends it as the killer in EN_KILL_ENEMY.
    /// </summary>
    public GameObject Owner;
    /// <summary>
    /// Seconds from the start of a dash attack until its projectile is fired; the body collider is
    /// live from 0.1 s up to this time.
    /// </summary>
    public float MoveAttackDuration;
    public CandyAnnieProjectile Projectile;
    public Transform ProjectileLocation;

    public float AttackAnimatorDuration = 0.1f;
    public float SkillDuration = 2f;
    public float AirAttackForce = 200f;
    public float AirStopTime = 0.2f;
    /// <summary>
    /// Holds the most recently spawned projectile; each StoneProjectile call replaces it.
    /// </summary>
    protected CandyAnnieProjectile ProjectileObj;
    /// <summary>
    /// False from the start of an attack until its cooldown ends or CloseAttack runs; Attack
    /// returns early while this is false.
    /// </summary>
    protected bool _IsCanAttack = true;
    /// <summary>
    /// The running attack coroutine is stopped before a new one starts and by CloseAttack, so an
    /// earlier timeline does not keep writing the hero flags.
    /// </summary>
    private Coroutine AttackCoroutine_;
    private BoxCollider2D Colider_;
    /// <summary>
    /// True once a ground attack has fired and reset its flags, while its SkillDuration cooldown is
    /// still running.
    /// </summary>
    private bool IsAttackFinished_;
    public LayerMask CollisionMask;
    /// <summary>
    /// Delay after CloseAttack before BehaviorState.CanAttack is set back to true.
    /// </summary>
    public float GroundWaitTime = 0.5f;
    private void Start()
    {
        _IsCanAttack = true;
        // Cached for MoveAttackEnd, which enables it only during the dash window.
        Colider_ = gameObject.GetComponent<BoxCollider2D>();
    }


    void OnEnable()
    {
        // Subscribes here and unsubscribes in OnDisable, so a disabled skill ignores hero attack
        // events.
        Messenger.AddListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.AddListener(CloseAttack, SystemEventType.EN_HERO_ATTACK_OUT);
        // Resets the hero flags whenever the skill becomes active. OnEnable runs before Start, so
        // Colider_ can still be null here, and CloseAttack does not use it.
        if (ISingleton<GameDataManager>.Instance().Hero != null)
        {
            ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = false;
            CloseAttack();
        }
    }

    void OnDisable()
    {
        Messenger.RemoveListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.RemoveListener(CloseAttack, SystemEventType.EN_HERO_ATTACK_OUT);
    }


    private void Attack()
    {
        // While attacks are blocked, a repeated attack event only re-asserts the finished state,
        // and only if the last shot is already out. This keeps the player from staying in
        // Attacking during the cooldown.
        if (!_IsCanAttack)
        {
            if (IsAttackFinished_)
            {
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
            }
            return;
        }

        IsAttackFinished_ = false;
        // Keeps the body collider off unless MoveAttackEnd turns it on for a dash.
        Colider_.enabled = false;
        if (AttackCoroutine_ != null)
        {
            StopCoroutine(AttackCoroutine_);
        }
        // On the ground, speed decides the attack: a Speed.x of -250 has magnitude 250 > 200 and
        // gives a dash attack, while exactly 200 gives the standing attack. Horizontal movement is
        // then zeroed in both cases.
        if (ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded)
        {
            if (Mathf.Abs(ISingleton<GameDataManager>.Instance().Hero.Controller.Speed.x) > 200)
            {
                AttackCoroutine_ = StartCoroutine(MoveAttackEnd(MoveAttackDuration));
            }
            else
            {
                AttackCoroutine_ = StartCoroutine(AttackEnd(AttackAnimatorDuration));
            }
            ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(0);
        }
        else
        {
            // In the air without a dash, the hero's speed is reset, its gravity is changed through
            // ChangeCharacterGravity(-1), the shot is fired and attacks are blocked.
            // StartAirAttack never lifts this block; CloseAttack does.
            if (!ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack)
            {
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = true;
                ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
                ISingleton<GameDataManager>.Instance().Hero.Controller.ChangeCharacterGravity(-1);
                AttackCoroutine_ = StartCoroutine(StartAirAttack());
                _IsCanAttack = false;
            }
            else
            {
                // In the air while the dash flag is still set, the dash state ends and every
                // attack flag is released without firing.
                ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = false;
                _IsCanAttack = true;
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
                ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
            }
        }
    }

    /// <summary>
    /// Standing attack timeline: block attacks, wait time, fire, mark the attack finished, then
    /// keep the block for SkillDuration. With the defaults the shot leaves at 0.1 s and attacks
    /// reopen at 2.1 s, when the nature broken counter is refreshed and BrokenNatureObj is zeroed.
    /// </summary>
    private IEnumerator AttackEnd(float time)
    {
        _IsCanAttack = false;
        yield return new WaitForSeconds(time);
        ISingleton<SoundManager>.Instance().PlayAudio("effect_annie_attack");
        StoneProjectile();
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        IsAttackFinished_ = true;
        yield return new WaitForSeconds(SkillDuration);
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        _IsCanAttack = true;
        ISingleton<UserInfoMgr>.Instance().refreshNatureBrokenNumer();
        ISingleton<UserInfoMgr>.Instance().BrokenNatureObj = 0;
    }

    /// <summary>
    /// Dash timeline: after a fixed 0.1 s the dash flag and body collider turn on. The shot fires
    /// at time seconds, both turn off, and attacks reopen SkillDuration later. With time 0.5 and
    /// SkillDuration 2, the collider is live from 0.1 s to 0.5 s and attacks reopen at 2.5 s.
    /// </summary>
    IEnumerator MoveAttackEnd(float time)
    {
        _IsCanAttack = false;
        yield return new WaitForSeconds(0.1f);
        ISingleton<SoundManager>.Instance().PlayAudio("effect_annie_attack");
        ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = true;
        Colider_.enabled = true;
        yield return new WaitForSeconds(time-0.1f);
        StoneProjectile();
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack = false;
        Colider_.enabled = false;
        IsAttackFinished_ = true;
        yield return new WaitForSeconds(SkillDuration);
        _IsCanAttack = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        ISingleton<UserInfoMgr>.Instance().refreshNatureBrokenNumer();
        ISingleton<UserInfoMgr>.Instance().BrokenNatureObj = 0;
    }

    /// <summary>
    /// Fires 0.15 s into the air attack, then after AirStopTime calls ResetParameters on the
    /// controller and plays the air attack sound.
    /// </summary>
    IEnumerator StartAirAttack()
    {
        yield return new WaitForSeconds(0.15f);
        
        StoneProjectile();
        yield return new WaitForSeconds(AirStopTime);
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetParameters();
        ISingleton<SoundManager>.Instance().PlayAudio("effect_annie_airattack");
    }

    private void CloseAttack()
    {
        // A dash in progress ignores cancellation, so MoveAttackEnd can still switch off its
        // collider and the dash flag itself.
        if (ISingleton<GameDataManager>.Instance().Hero.IsHeroDashAttack)
        {
            return;
        }
        if (AttackCoroutine_ != null)
        {
            StopCoroutine(AttackCoroutine_);
        }
        _IsCanAttack = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        // CanAttack stays false for GroundWaitTime, which adds a pause before the next attack
        // after a cancel.
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = false;
        // This coroutine is not stored in AttackCoroutine_, so a following Attack does not stop
        // it.
        StartCoroutine(WaitCanAttacking());
    }

    IEnumerator WaitCanAttacking()
    {
        yield return new WaitForSeconds(GroundWaitTime);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.CanAttack = true;
    }

    private void StoneProjectile()
    {
        // With no spawn point nothing is fired, but the calling timeline continues and still
        // resets the flags.
        if (ProjectileLocation == null)
        {
            return;
        }
        ProjectileObj = (CandyAnnieProjectile)Instantiate(Projectile, ProjectileLocation.position, ProjectileLocation.rotation);
        // The hero's object is passed as the projectile's owner.
        ProjectileObj.Initialize(ISingleton<GameDataManager>.Instance().Hero.Obj);
    }


    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Layer bit test: an object on layer 8 passes only if bit 256 (1 << 8) is set in
        // CollisionMask.
        if ((CollisionMask.value & (1 << collider.gameObject.layer)) == 0) { return; }
        if (collider.gameObject != Owner)
        {
            if (collider.gameObject.CompareTag("Enemy"))
            {
                // An enemy contact reports a kill, with Owner as killer and the normal attack hit
                // code. Nature and NatureParent contacts pass the hero to the nature object; for
                // NatureParent, that object is looked up through the collider's parent.
                EnemyObject enemyObject = ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject);
                Messenger.Broadcast<EnemyObject, GameObject, GALNELOR.OperationStateCode>(SystemEventType.EN_KILL_ENEMY, enemyObject, Owner, GALNELOR.OperationStateCode.ScNormalAttackHit);
            }
            else if (collider.gameObject.CompareTag("Nature"))
            {
                NatureObject natureObject = ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject);
                Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, natureObject, ISingleton<GameDataManager>.Instance().Hero);
            }
            else if(collider.gameObject.CompareTag("NatureParent")&&collider.transform.parent.gameObject){
                NatureObject natureObject=ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.transform.parent.gameObject);
                Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, natureObject, ISingleton<GameDataManager>.Instance().Hero);
            }
        }
    }

    private bool RayCheckCreatePoint()
    {
        var boxCollider2D = this.Projectile.GetComponent<BoxCollider2D>();
        if (boxCollider2D == null) return false;

        Vector2 pos = ProjectileLocation.position;
        Vector2 size = boxCollider2D.size;
        Vector2 leftPoint = new Vector2(pos.x - size.x / 2, pos.y);
        Vector2 rightPoint = new Vector2(pos.x + size.x / 2, pos.y);

        int i;
        int rayNum = 6;
        RaycastHit2D[] hitDown = new RaycastHit2D[rayNum];
        float distance = size.y;
        for (i = 0; i < rayNum; i++)
        {
            Vector2 origin = Vector2.Lerp(leftPoint, rightPoint, (float)i / (rayNum - 1));
            hitDown[i] = UtilityFunction.PhysicsRayCast(origin, Vector2.up, distance, 1860096, true, Color.yellow);
            if (hitDown[i] && hitDown[i].collider != null)
                return false;
        }
        return true;
    }
}
