/*
 * The hero's controller, on the hero prefab's root beside PhysicsController, BoxCollider2D and
 * PlayerBounds. The HUD and TouchEvent set the horizontal move (-1..1; below 0.1 counts as none)
 * and start jumps; Update turns them into the controller's horizontal speed, turns the hero to
 * face its way (EN_ON_HERO_FLIP), pushes boxes it walks against (IsPush) and keeps the hero's
 * state machine in Idle, Move, Push or Jump while no attack or flight runs. EN_HERO_ATTACK starts
 * the hero's attack state (HeroInterface.StartAttack) as a standing, moving or air attack.
 * Damage (PlayerHurtHandle) knocks the hero back for a moment; invincibility and the magnet run
 * for the given seconds. PlayingDeadAni kills the hero (it hops and falls through the floor),
 * then after DeathTime revives it at the current spawn point while lives remain, or shows the
 * lose panel. The hero collider's trigger contacts are handed on to HeroInterface.
 */
using System.Collections;
using UnityEngine;
using GALNELOR;

/// <summary>
/// The Update order matters: timers run first, so invincibility and knockback keep counting down
/// even after death, and HorizontalMovement reads the IsPush flag that the previous frame's
/// UpdatePush left.
/// </summary>
public class CharacterBehavior : MonoBehaviour
{
    /// <summary>
    /// 权限
    /// </summary>
    public class BehaviorPermissions
    {
        /// <summary>
        /// Starts true and is put back to true by Reset through ResetInitBehavior.
        /// </summary>
        public bool AttackEnabled { get; set; }

        public BehaviorPermissions()
        {
            ResetInitBehavior();
        }

        public void ResetInitBehavior()
        {
            AttackEnabled = true;
        }
    }

    /// <summary>
    /// Supplies every tuning value used here: movement and jump height, push ratio, hurt time and
    /// force, death force and death time. Awake replaces it when it is null.
    /// </summary>
    public CharacterBehaviorParameters BehaviorParameters = new CharacterBehaviorParameters();

    private CharacterBehaviorModel _behaviorState = new CharacterBehaviorModel();
    private BehaviorPermissions _permissions = new BehaviorPermissions();

    public CharacterBehaviorModel BehaviorState
    {
        get { return _behaviorState; }
        protected set { _behaviorState = value; }
    }

    public BehaviorPermissions Permissions
    {
        get { return _permissions; }
        protected set { _permissions = value; }
    }

    /// <summary>
    /// 角色对象（攻击状态、碰撞回调）
    /// </summary>
    public HeroObject HeroInterface { get; set; }

    /// <summary>
    /// 站在弹簧上时起跳附加的速度
    /// </summary>
    public float SpringForce { get; set; }

    /// <summary>
    /// The setter reaches only the Animators under the hero at the moment it is set. Animators
    /// added later keep their own speed.
    /// </summary>
    public float AnimationSpeed
    {
        get { return _animationSpeed; }
        set
        {
            _animationSpeed = value;
            foreach (Animator animator in GetComponentsInChildren<Animator>())
            {
                animator.speed = value;
            }
        }
    }

    protected PhysicsController _controller;
    protected BoxCollider2D _boxCollider;
    protected float _normalizedHorizontalSpeed;
    /// <summary>
    /// A negative value is the sentinel for using BehaviorParameters.MovementSpeed. Because of
    /// that, an override of 0 is valid and holds the hero in place.
    /// </summary>
    protected float _movementSpeed = -1f;
    protected float _animationSpeed = 1f;
    protected float _invincibleTime;
    protected float _hitTime;
    protected float _pushTime;
    protected Coroutine _magnetCoroutine;
    protected Coroutine _deadCoroutine;

    protected const float MoveThreshold = 0.1f;     // 小于此值视为不移动（如松开方向键时的0.01）
    /// <summary>
    /// Once the pushed object is no longer in contact, IsPush stays true for up to this many
    /// seconds while the input still points the same way. This keeps the push pose from flickering.
    /// </summary>
    protected const float PushKeepTime = 0.1f;

    /// <summary>
    /// Looked up lazily, so it works even before Awake or if the component is added later. It can
    /// still be null, which Update checks.
    /// </summary>
    protected PhysicsController Controller
    {
        get
        {
            if (_controller == null)
            {
                _controller = GetComponent<PhysicsController>();
            }
            return _controller;
        }
    }

    protected float MovementSpeed
    {
        get { return _movementSpeed < 0f ? BehaviorParameters.MovementSpeed : _movementSpeed; }
    }

    /// <summary>
    /// A scale.x of exactly 0 counts as facing right.
    /// </summary>
    protected bool IsFacingRight
    {
        get { return transform.localScale.x >= 0f; }
    }

    #region 生命周期

    protected virtual void Awake()
    {
        if (BehaviorParameters == null)
        {
            BehaviorParameters = new CharacterBehaviorParameters();
        }
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    protected virtual void OnEnable()
    {
        Messenger.AddListener(OnHeroAttack, SystemEventType.EN_HERO_ATTACK);
    }

    protected virtual void OnDisable()
    {
        Messenger.RemoveListener(OnHeroAttack, SystemEventType.EN_HERO_ATTACK);
    }

    protected virtual void Update()
    {
        // Pausing skips everything, the timers included, so invincibility and knockback do not run
        // out during a pause.
        if (Controller == null || ISingleton<GameDataManager>.Instance().IsPauseGame)
            return;

        UpdateTimers();

        if (BehaviorState.IsDead)
            return;

        HorizontalMovement();
        UpdatePush();
        UpdateAnimation();
    }

    #endregion

    #region 输入

    /// <summary>
    /// 水平移动方向 -1 ~ 1
    /// </summary>
    public void SetHorizontalMove(float value)
    {
        _normalizedHorizontalSpeed = value;
    }

    public void JumpStart()
    {
        // Sent before any check, so the UI hears every press, including refused ones.
        Messenger.Broadcast(UIEventType.EN_UI_JUMP_START);

        if (!CanJump() || !Controller.State.IsGrounded)
            return;

        // This is the take-off speed that reaches JumpHeight under the controller's gravity. For
        // example, height 2 and gravity -25 give sqrt(2·2·25) = 10.
        float force = Mathf.Sqrt(2f * BehaviorParameters.JumpHeight * Mathf.Abs(Controller.Parameters.Gravity));
        // The spring bonus is used once per landing on a spring; clearing the flag stops a second
        // jump from getting it again.
        if (BehaviorState.IsStandingOnSpring)
        {
            force += SpringForce;
            BehaviorState.IsStandingOnSpring = false;
        }
        Controller.SetVerticalForce(force);

        Messenger.Broadcast(SystemEventType.EN_HERO_JUMP);
    }

    protected bool CanJump()
    {
        if (BehaviorState.IsDead || BehaviorState.IsHit || BehaviorState.Dashing || !BehaviorState.CanMoveFreely)
            return false;
        if (BehaviorState.IsIgnoreGravity || BehaviorState.IsFlying)
            return false;
        if (BehaviorState.SkillDashing && !BehaviorState.SkillingDashingCanJumpOrMove)
            return false;
        if (ISingleton<GameDataManager>.Instance().IsDontCanJump || ISingleton<GameDataManager>.Instance().IsPauseGame)
            return false;
        return true;
    }

    private void OnHeroAttack()
    {
        if (HeroInterface == null || Controller == null)
            return;

        // Being in the air comes before moving, so an attack while running through the air is an
        // air attack. The moving check uses the raw input, not the controller's actual speed.
        if (!Controller.State.IsGrounded)
        {
            HeroInterface.StartAttack(HeroStateType.AirAttack);
        }
        else if (Mathf.Abs(_normalizedHorizontalSpeed) >= MoveThreshold)
        {
            HeroInterface.StartAttack(HeroStateType.MovingAttack);
        }
        else
        {
            HeroInterface.StartAttack(HeroStateType.Attack);
        }
    }

    #endregion

    #region 速度

    /// <summary>
    /// Sets an absolute speed in place of BehaviorParameters.MovementSpeed. It lasts until
    /// ResetPlayerHorizontalSpeed or StandStill.
    /// </summary>
    public void ChangePlayerHorizontalSpeed(float speed)
    {
        _movementSpeed = speed;
    }

    public void ResetPlayerHorizontalSpeed()
    {
        _movementSpeed = -1f;
    }

    /// <summary>
    /// 停下
    /// </summary>
    public void ResetSpeedHero()
    {
        // Only the horizontal input and force are cleared; vertical motion goes on.
        _normalizedHorizontalSpeed = 0f;
        BehaviorState.IsPush = false;
        if (Controller != null)
        {
            Controller.SetHorizontalForce(0f);
        }
    }

    /// <summary>
    /// 清除所有速度
    /// </summary>
    public void CloseForce()
    {
        ResetSpeedHero();
        if (Controller != null)
        {
            // Also clears the controller's stored speed and the external OtherSpeed, which
            // ResetSpeedHero leaves alone.
            Controller.ResetObjSpeed();
            Controller.OtherSpeed = Vector2.zero;
        }
    }

    public void SetFacingRight(bool facingRight)
    {
        if (facingRight != IsFacingRight)
        {
            // Flipping only when the facing really changes means EN_ON_HERO_FLIP is sent once per
            // turn, not once per call.
            Flip();
        }
    }

    protected void Flip()
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        // Sent after the scale change, so the value is the new facing.
        Messenger.Broadcast<bool>(SystemEventType.EN_ON_HERO_FLIP, IsFacingRight);
    }

    protected void HorizontalMovement()
    {
        // 受伤击退中保持击退速度
        if (BehaviorState.IsHit)
            return;

        float move = _normalizedHorizontalSpeed;
        // A leftover input such as 0.01 after a key is released becomes 0, so the hero neither
        // drifts nor turns.
        if (Mathf.Abs(move) < MoveThreshold)
        {
            move = 0f;
        }
        // A blocked move also stops turning, because the flip checks below need a move that is not
        // zero.
        if (BehaviorState.Dashing || !BehaviorState.CanMoveFreely ||
            (BehaviorState.SkillDashing && !BehaviorState.SkillingDashingCanJumpOrMove))
        {
            move = 0f;
        }

        if (move > 0f && !IsFacingRight)
        {
            Flip();
        }
        else if (move < 0f && IsFacingRight)
        {
            Flip();
        }

        // For example, input 1, MovementSpeed 6 and PushSpeedRatio 0.5 while pushing give a force
        // of 3.
        float speed = move * MovementSpeed;
        if (BehaviorState.IsPush)
        {
            speed *= BehaviorParameters.PushSpeedRatio;
        }
        Controller.SetHorizontalForce(speed);
    }

    #endregion

    #region 推箱子

    protected void UpdatePush()
    {
        // Only the direction counts here; a half tilt pushes as fast as a full one.
        float move = Mathf.Abs(_normalizedHorizontalSpeed) < MoveThreshold ? 0f : Mathf.Sign(_normalizedHorizontalSpeed);
        GameObject side = Controller.SideObject;
        if (move != 0f && side != null && Controller.State.IsGrounded && !BehaviorState.Dashing && IsPushable(side))
        {
            // The box is moved directly by the distance for this frame. For example, 1·6·0.5 over
            // a 0.02 s frame gives 0.06 units.
            PushObject(side, move * MovementSpeed * BehaviorParameters.PushSpeedRatio * Time.deltaTime);
            _pushTime = PushKeepTime;
            BehaviorState.IsPush = true;
        }
        else if (move == 0f)
        {
            _pushTime = 0f;
            BehaviorState.IsPush = false;
        }
        else if (BehaviorState.IsPush && (_pushTime -= Time.deltaTime) <= 0f)
        {
            BehaviorState.IsPush = false;
        }
    }

    protected bool IsPushable(GameObject go)
    {
        // Box and MoveBox tags are always pushable. Other objects need a registered NatureObject,
        // either on the object itself or on its parent when the object is tagged NatureParent,
        // whose model allows pushing.
        if (go.CompareTag("Box") || go.CompareTag("MoveBox"))
            return true;
        NatureObject nature = ISingleton<GameObjectManager>.Instance().GetNatureObject(go);
        if (nature == null && go.CompareTag("NatureParent") && go.transform.parent != null)
        {
            nature = ISingleton<GameObjectManager>.Instance().GetNatureObject(go.transform.parent.gameObject);
        }
        return nature != null && nature.natureModel.IsPush;
    }

    /// <summary>
    /// 箱子前方没有阻挡时推动箱子
    /// </summary>
    protected void PushObject(GameObject go, float dx)
    {
        // A NatureParent child collider moves its parent, so the whole nature object slides
        // together.
        Transform target = go.CompareTag("NatureParent") && go.transform.parent != null ? go.transform.parent : go.transform;
        Collider2D box = go.GetComponent<Collider2D>();
        if (box != null)
        {
            Bounds bounds = box.bounds;
            Vector2 direction = dx > 0f ? Vector2.right : Vector2.left;
            // The ray starts at the box's centre and reaches half its width plus this frame's
            // step, which covers exactly the space the box would move into.
            RaycastHit2D[] hits = Physics2D.RaycastAll(bounds.center, direction, bounds.extents.x + Mathf.Abs(dx), Controller.PlatformMask.value);
            for (int i = 0; i < hits.Length; i++)
            {
                Transform t = hits[i].collider.transform;
                // Triggers, the box's own colliders and the hero's colliders do not block. Any
                // other hit cancels the whole step; the box is never moved part of the way.
                if (hits[i].collider.isTrigger || IsUnder(t, target) || IsUnder(t, transform))
                    continue;
                return;
            }
        }
        // A box without a Collider2D is moved without any blocking check.
        target.position += new Vector3(dx, 0f, 0f);
    }

    private static bool IsUnder(Transform t, Transform root)
    {
        // True when t is root itself or any descendant of it.
        for (; t != null; t = t.parent)
        {
            if (t == root)
                return true;
        }
        return false;
    }

    #endregion

    #region 动画状态

    protected void UpdateAnimation()
    {
        if (HeroInterface == null || HeroInterface.actor == null)
            return;
        // Attacks and flight drive their own states, so this method leaves the state machine alone
        // while either runs.
        if (BehaviorState.Attacking || BehaviorState.IsFlying)
            return;

        // The order of checks sets priority: air, then push, then move, then idle. A state is
        // pushed every frame, and a refusal from UpdateFSM is ignored.
        if (!Controller.State.IsGrounded)
        {
            FSMJumpContext ctx = new FSMJumpContext();
            ctx.predicate = delegate { return true; };
            ctx.startActionName = "Jump";
            ctx.actionName = ActionHelper.AirIdle;
            HeroInterface.UpdateFSM(FSMStateSet.Jump, ctx);
        }
        else if (BehaviorState.IsPush)
        {
            FSMPushContext ctx = new FSMPushContext();
            ctx.actionName = "Push";
            HeroInterface.UpdateFSM(FSMStateSet.Push, ctx);
        }
        else if (Mathf.Abs(_normalizedHorizontalSpeed) >= MoveThreshold && Mathf.Abs(Controller.Speed.x) > 1f)
        {
            FSMMoveContext ctx = new FSMMoveContext();
            ctx.sequencerName = "HeroMove";
            HeroInterface.UpdateFSM(FSMStateSet.Move, ctx);
        }
        else
        {
            HeroInterface.UpdateFSM(FSMStateSet.Idle, new FSMIdleContext());
        }
    }

    protected void PlayIdle()
    {
        if (HeroInterface != null && HeroInterface.actor != null)
        {
            FSMIdleContext ctx = new FSMIdleContext();
            // Interrupt set so that standing still cuts off whatever action was playing.
            ctx.interrupt = true;
            HeroInterface.UpdateFSM(FSMStateSet.Idle, ctx);
        }
    }

    #endregion

    #region 道具、受伤、死亡

    protected void UpdateTimers()
    {
        if (BehaviorState.IsInvincible)
        {
            _invincibleTime -= Time.deltaTime;
            if (_invincibleTime <= 0f)
            {
                BehaviorState.IsInvincible = false;
            }
        }
        if (BehaviorState.IsHit)
        {
            _hitTime -= Time.deltaTime;
            // Knockback only ends on the ground. A hit in the air keeps movement locked until
            // landing, however long that takes.
            if (_hitTime <= 0f && Controller.State.IsGrounded)
            {
                BehaviorState.IsHit = false;
            }
        }
    }

    /// <summary>
    /// 无敌若干秒
    /// </summary>
    public void Invincible(float seconds)
    {
        BehaviorState.IsInvincible = true;
        // The longer time wins. For example, with 2 s left, Invincible(1) keeps 2 s, while
        // Invincible(3) raises it to 3 s.
        _invincibleTime = Mathf.Max(_invincibleTime, seconds);
    }

    /// <summary>
    /// 磁铁若干秒，结束时调用 onEnd
    /// </summary>
    public void Magnet(float seconds, System.Action onEnd)
    {
        // A new magnet replaces the running one. The earlier onEnd never runs, and the new
        // duration counts from now.
        if (_magnetCoroutine != null)
        {
            StopCoroutine(_magnetCoroutine);
        }
        BehaviorState.IsCanMagnet = true;
        _magnetCoroutine = StartCoroutine(MagnetEnd(seconds, onEnd));
    }

    private IEnumerator MagnetEnd(float seconds, System.Action onEnd)
    {
        yield return new WaitForSeconds(seconds);
        BehaviorState.IsCanMagnet = false;
        _magnetCoroutine = null;
        if (onEnd != null)
        {
            onEnd();
        }
    }

    /// <summary>
    /// 受伤击退
    /// </summary>
    public void PlayerHurtHandle()
    {
        if (BehaviorState.IsDead || Controller == null)
            return;

        BehaviorState.IsHit = true;
        BehaviorState.IsPush = false;
        // Knockback lasts HurtTime seconds, and beyond that until the hero is grounded.
        _hitTime = BehaviorParameters.HurtTime;

        Controller.ResetObjSpeed();
        Controller.OtherSpeed = Vector2.zero;
        // The hero is thrown backwards relative to where it faces, whatever side the hit came
        // from.
        Controller.SetHorizontalForce((IsFacingRight ? -1f : 1f) * BehaviorParameters.HurtForce.x);
        Controller.SetVerticalForce(BehaviorParameters.HurtForce.y);
    }

    /// <summary>
    /// 死亡：弹起后穿过地面落下
    /// </summary>
    public void Kill()
    {
        BehaviorState.IsDead = true;
        BehaviorState.CanMoveFreely = false;
        BehaviorState.IsPush = false;
        BehaviorState.IsHit = false;
        _normalizedHorizontalSpeed = 0f;

        if (Controller != null)
        {
            Controller.ResetObjSpeed();
            Controller.OtherSpeed = Vector2.zero;
            Controller.ResetParameters();
            Controller.SetVerticalForce(BehaviorParameters.DeathForce);
            // With collisions off, the upward DeathForce hop falls through the floor instead of
            // landing.
            Controller.CollisionsOff();
        }

        if (HeroInterface != null && HeroInterface.actor != null)
        {
            FSMDeadContext ctx = new FSMDeadContext();
            ctx.interrupt = true;
            ctx.actionName = ActionHelper.Die;
            HeroInterface.UpdateFSM(FSMStateSet.Dead, ctx);
        }
    }

    /// <summary>
    /// 死亡动画，结束后还有生命则在存档点复活，否则显示失败界面
    /// </summary>
    public void PlayingDeadAni()
    {
        // Because of this guard, one death plays only one DeadEnd, however many hits arrive.
        if (BehaviorState.IsDead)
            return;

        ISingleton<GameDataManager>.Instance().IsPlayDeathAnim = true;
        Kill();
        // On an inactive object no coroutine starts, so neither revival nor the lose panel follows
        // from here.
        if (gameObject.activeInHierarchy)
        {
            _deadCoroutine = StartCoroutine(DeadEnd());
        }
    }

    private IEnumerator DeadEnd()
    {
        yield return new WaitForSeconds(BehaviorParameters.DeathTime);
        _deadCoroutine = null;

        // Revival needs both blood left and a LevelManager. Without a LevelManager, the lose panel
        // is shown even with blood remaining.
        if (ISingleton<GameDataManager>.Instance().GetBlood() > 0 && LevelManager.Instance != null)
        {
            ISingleton<GameDataManager>.Instance().Revive();
        }
        else
        {
            ISingleton<ResultPanelMgr>.Instance().ShowLosePanel();
        }
    }

    #endregion

    #region 重置

    /// <summary>
    /// 移动位置（出生点、副本）后恢复站立状态
    /// </summary>
    public void Reset()
    {
        // Stopping a pending DeadEnd keeps a revival or lose panel from firing after the hero has
        // already been reset.
        if (_deadCoroutine != null)
        {
            StopCoroutine(_deadCoroutine);
            _deadCoroutine = null;
        }

        BehaviorState.Initialize();
        Permissions.ResetInitBehavior();
        AnimationSpeed = 1f;
        StandStill();
    }

    /// <summary>
    /// 停下、恢复物理参数并站立
    /// </summary>
    void StandStill()
    {
        _normalizedHorizontalSpeed = 0f;
        _movementSpeed = -1f;
        if (Controller != null)
        {
            Controller.ResetObjSpeed();
            Controller.OtherSpeed = Vector2.zero;
            Controller.ResetParameters();
            // This undoes Kill's CollisionsOff, so a revived hero stands on the ground again.
            Controller.CollisionsOn();
        }
        PlayIdle();
    }

    /// <summary>
    /// 切换为当前英雄
    /// </summary>
    public void OnChangeHero()
    {
        StandStill();
        // Sent after StandStill, so listeners see the new hero already stopped and idle.
        Messenger.Broadcast(SystemEventType.EN_HERO_CHANGE);
    }

    #endregion

    #region 碰撞

    // 只转交英雄自身碰撞体的接触（子物体的攻击框、磁铁不算）
    private bool IsBodyContact(Collider2D collider)
    {
        // Without a BoxCollider2D every contact is forwarded. Otherwise only contacts touching the
        // hero's box count, which filters out ones reaching only child colliders.
        return _boxCollider == null || collider.IsTouching(_boxCollider);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (HeroInterface != null && IsBodyContact(collider))
        {
            HeroInterface.TriggerEnter2D(collider);
        }
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (HeroInterface != null && IsBodyContact(collider))
        {
            HeroInterface.TriggerStay2D(collider);
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        // Exits skip the body check, so HeroInterface also hears exits for contacts whose enters
        // were filtered out.
        if (HeroInterface != null)
        {
            HeroInterface.TriggerExit2D(collider);
        }
    }

    #endregion
}
