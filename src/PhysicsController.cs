/*
 * The hero's physics controller. Like EnemyPhysicsController it uses rays instead of the physics
 * engine: each FixedUpdate adds gravity to its own speed, adds the outside speed OtherSpeed
 * (conveyors, launchers, skill dashes) and the movement of the platform the hero stands on, then
 * casts rays from the BoxCollider2D to the sides, below and above against PlatformMask and moves
 * the transform only as far as the rays allow. One-way platforms stop the hero only from above.
 * State tells whether the hero is grounded or touching something, StandingOn the object under its
 * feet. With collisions off (a dying hero) it moves without casting rays. Landing while attacking
 * broadcasts EN_HERO_ATTACK_OUT: the skills end an attack begun in the air (CloseAttack).
 * Units are world units (pixels) and seconds.
 */
using UnityEngine;

/// <summary>
/// Awake caches the box collider, the CharacterBehavior and the prefab gravity, and other scripts
/// then steer the hero through the public setters, while every FixedUpdate runs one fixed order:
/// gravity, outside speed, carry from the floor object, side rays, then either the down or the up
/// rays, and finally the move. State is cleared at the start of each step, so its flags describe
/// only the latest step. Gravity and fall-ratio changes persist until ResetParameters. The floor
/// object's position is recorded after each step so that the next step can add its movement as
/// carry.
/// </summary>
public class PhysicsController : MonoBehaviour
{
    /// <summary>
    /// 碰撞状态
    /// </summary>
    public class ControllerState
    {
        public bool IsCollidingAbove { get; set; }
        public bool IsCollidingBelow { get; set; }
        /// <summary>
        /// Grounded is the same as a hit from the down rays in the latest step, so it stays false
        /// for a whole step after CollisionsOff or a jump.
        /// </summary>
        public bool IsGrounded { get { return IsCollidingBelow; } }
        public bool JustGotGrounded { get; set; }

        public void Reset()
        {
            IsCollidingAbove = false;
            IsCollidingBelow = false;
            JustGotGrounded = false;
        }
    }

    // Parameter
    // 參數
    public PhysicsControllerParameters Parameters = new PhysicsControllerParameters();
    /// <summary>
    /// Both masks are layer bit sets; the side and up rays remove the one-way bits from
    /// PlatformMask, so only the down rays can ever meet a one-way platform.
    /// </summary>
    public LayerMask PlatformMask = 1860096;                    // 射線有效碰撞Layer (Platforms, MovingPlatforms, OneWayPlatforms, NatureCan, Box, Organ)
    public LayerMask OneWayPlatformMask = 16384;                // 單向平台 (OneWayPlatforms)
    public int NumberOfHorizontalRays = 4;
    public int NumberOfVerticalRays = 4;
    /// <summary>
    /// RayOffset is used three ways: the height above the box bottom where the side rays start, the
    /// extra reach of the down rays (doubled while grounded), and the depth a one-way platform may
    /// sit inside the feet and still be skipped.
    /// </summary>
    public float RayOffset = 5f;                                // 射線餘量

    public ControllerState State { get; private set; }

    /// <summary>
    /// 上一次物理更新的实际速度（不含所站平台的移动）
    /// </summary>
    public Vector2 Speed { get; private set; }

    /// <summary>
    /// 外部速度（传送带、发射器、冲刺），叠加在自身速度上，不受重力影响
    /// </summary>
    public Vector2 OtherSpeed { get; set; }

    /// <summary>
    /// 脚下站着的物体
    /// </summary>
    public GameObject StandingOn { get; private set; }

    /// <summary>
    /// 水平移动时挡住角色的物体
    /// </summary>
    public GameObject SideObject { get; private set; }

    protected BoxCollider2D _boxCollider;
    protected CharacterBehavior _character;
    protected Vector2 _speed;
    /// <summary>
    /// The ratio scales both gravity and the fall cap; 0.5 with the defaults gives -1200 per second
    /// and a cap of 800.
    /// </summary>
    protected float _speedRatio = 1f;
    /// <summary>
    /// ChangeCharacterGravity writes into Parameters, so this copy is what ResetParameters
    /// restores.
    /// </summary>
    protected float _defaultGravity;
    protected bool _collisionsOn = true;
    protected Transform _standingOnTransform;
    /// <summary>
    /// The floor object's position after the latest step; the next step subtracts it from the
    /// current position to get the carry.
    /// </summary>
    protected Vector3 _standingOnLastPos;

    private void Awake()
    {
        State = new ControllerState();
        _boxCollider = GetComponent<BoxCollider2D>();
        _character = GetComponent<CharacterBehavior>();
        if (Parameters == null)
        {
            Parameters = new PhysicsControllerParameters();
        }
        _defaultGravity = Parameters.Gravity;
    }

    #region 外部调用

    public void SetHorizontalForce(float x)
    {
        _speed.x = x;
    }

    public void SetVerticalForce(float y)
    {
        _speed.y = y;
    }

    /// <summary>
    /// 清除自身速度
    /// </summary>
    public void ResetObjSpeed()
    {
        _speed = Vector2.zero;
    }

    /// <summary>
    /// 下落速度比例（滑翔），ResetParameters 恢复
    /// </summary>
    public void SetObjSpeed(float ratio)
    {
        _speedRatio = ratio;
    }

    /// <summary>
    /// 改变重力，ResetParameters 恢复
    /// </summary>
    public void ChangeCharacterGravity(float gravity)
    {
        Parameters.Gravity = gravity;
    }

    public void ResetParameters()
    {
        Parameters.Gravity = _defaultGravity;
        _speedRatio = 1f;
    }

    public void CollisionsOn()
    {
        _collisionsOn = true;
    }

    public void CollisionsOff()
    {
        // Clearing the floor object here means no stale carry is applied when collisions come back
        // on.
        _collisionsOn = false;
        StandingOn = null;
        _standingOnTransform = null;
        State.Reset();
    }

    #endregion

    private void FixedUpdate()
    {
        if (ISingleton<GameDataManager>.Instance().IsPauseGame)
            return;
        float dt = Time.deltaTime;
        // Skipping a zero step also avoids the divisions by dt further down.
        if (dt <= 0f)
            return;

        // 重力
        if (_character != null && _character.BehaviorState.IsIgnoreGravity)
        {
            // Vertical speed is zeroed on every step here, so SetVerticalForce has no lasting
            // effect while gravity is ignored.
            _speed.y = 0f;
        }
        else
        {
            // With the default -2400 and a step of 0.02, vertical speed drops by 48 per step, so a
            // hero falling from rest reaches the 1600 cap after about 0.67 seconds.
            _speed.y += Parameters.Gravity * _speedRatio * dt;
            float maxFall = Parameters.MaxFallSpeed * _speedRatio;
            if (_speed.y < -maxFall)
            {
                _speed.y = -maxFall;
            }
        }

        // OtherSpeed joins the step's movement but never enters _speed, so gravity does not bend
        // it and it lasts until it is set again or cleared on landing.
        Vector2 delta = (_speed + OtherSpeed) * dt;

        if (!_collisionsOn || _boxCollider == null)
        {
            transform.position += new Vector3(delta.x, delta.y, 0f);
            Speed = delta / dt;
            return;
        }

        // 跟随所站平台移动
        Vector2 carry = Vector2.zero;
        // Carry is added only when the hero stood on an active object in the previous step; it is
        // how far that object moved since then.
        if (State.IsGrounded && _standingOnTransform != null && StandingOn != null && StandingOn.activeInHierarchy)
        {
            Vector3 now = _standingOnTransform.position;
            carry = new Vector2(now.x - _standingOnLastPos.x, now.y - _standingOnLastPos.y);
        }

        // This has to be read before State.Reset clears the flags.
        bool wasGrounded = State.IsGrounded;
        State.Reset();
        SideObject = null;

        Vector2 move = delta + carry;
        Bounds bounds = _boxCollider.bounds;

        // The sides are resolved first because the down and up rays start from the x position
        // shifted by the already clipped move.x.
        CastRaysToTheSides(bounds, ref move);
        // The down rays also run on a rising platform: for a grounded hero, _speed.y is zero from
        // the last landing plus this step's gravity, so it is negative even when carry makes
        // move.y positive.
        if (move.y <= 0f || (wasGrounded && _speed.y + OtherSpeed.y <= 0f))
        {
            CastRaysBelow(bounds, ref move, wasGrounded);
        }
        else
        {
            CastRaysAbove(bounds, ref move);
        }

        transform.position += new Vector3(move.x, move.y, 0f);

        if (State.IsCollidingBelow)
        {
            // Only downward speed is cleared, so a jump started this step keeps its upward speed.
            if (_speed.y < 0f)
                _speed.y = 0f;
            if (StandingOn != null)
            {
                _standingOnTransform = StandingOn.transform;
                _standingOnLastPos = _standingOnTransform.position;
            }
        }
        else
        {
            StandingOn = null;
            _standingOnTransform = null;
        }
        if (State.IsCollidingAbove && _speed.y > 0f)
        {
            _speed.y = 0f;
        }

        // This is true only on the single step of landing.
        State.JustGotGrounded = !wasGrounded && State.IsGrounded;
        // 落地后外部速度（发射器等）结束，技能冲刺中除外
        if (State.JustGotGrounded && _character != null &&
            !_character.BehaviorState.SkillDashing && !_character.BehaviorState.SkillingDashingCanJumpOrMove)
        {
            OtherSpeed = Vector2.zero;
        }
        // 落地结束空中攻击
        if (State.JustGotGrounded && _character != null && _character.BehaviorState.Attacking)
        {
            Messenger.Broadcast(SystemEventType.EN_HERO_ATTACK_OUT);
        }

        // Speed leaves out the carry, so a hero standing still on a moving platform reports zero.
        Speed = (move - carry) / dt;
    }

    // 左右射线
    protected void CastRaysToTheSides(Bounds bounds, ref Vector2 move)
    {
        // Below this threshold no side rays are cast and SideObject stays null.
        if (Mathf.Abs(move.x) < 0.0001f)
            return;

        float direction = move.x > 0f ? 1f : -1f;
        float half = bounds.extents.x;
        float rayLength = half + Mathf.Abs(move.x);
        // A ledge lower than RayOffset above the box bottom is missed by the side rays and left to
        // the down rays.
        float bottom = bounds.min.y + RayOffset;
        float top = bounds.max.y - 1f;
        int mask = PlatformMask.value & ~OneWayPlatformMask.value;

        float nearest = float.MaxValue;
        GameObject hitObject = null;
        for (int i = 0; i < NumberOfHorizontalRays; i++)
        {
            float y = NumberOfHorizontalRays > 1 ? Mathf.Lerp(bottom, top, (float)i / (NumberOfHorizontalRays - 1)) : bounds.center.y;
            Vector2 origin = new Vector2(bounds.center.x, y);
            RaycastHit2D hit = Cast(origin, direction * Vector2.right, rayLength, mask, Color.red);
            if (hit && hit.distance < nearest)
            {
                nearest = hit.distance;
                hitObject = hit.collider.gameObject;
            }
        }

        if (hitObject != null)
        {
            // The rays start at the center, so the free distance is nearest minus half, less a
            // 0.01 gap; with half 20 and nearest 25, move.x becomes 4.99 toward the wall.
            move.x = direction * Mathf.Max(0f, nearest - half - 0.01f);
            SideObject = hitObject;
        }
    }

    // 往下射线
    protected void CastRaysBelow(Bounds bounds, ref Vector2 move, bool wasGrounded)
    {
        float half = bounds.extents.y;
        float rayLength = half + Mathf.Max(0f, -move.y) + (wasGrounded ? RayOffset * 2f : RayOffset);
        // The rays are inset one unit from each edge and shifted by the horizontal move that is
        // about to be applied.
        float left = bounds.min.x + 1f + move.x;
        float right = bounds.max.x - 1f + move.x;

        float nearest = float.MaxValue;
        GameObject hitObject = null;
        for (int i = 0; i < NumberOfVerticalRays; i++)
        {
            float x = NumberOfVerticalRays > 1 ? Mathf.Lerp(left, right, (float)i / (NumberOfVerticalRays - 1)) : bounds.center.x + move.x;
            Vector2 origin = new Vector2(x, bounds.center.y);
            RaycastHit2D hit = Cast(origin, Vector2.down, rayLength, PlatformMask.value, Color.blue);
            if (!hit)
                continue;
            // 单向平台只在脚在平台上方时挡住
            if ((OneWayPlatformMask.value & (1 << hit.collider.gameObject.layer)) != 0 && hit.distance - half < -RayOffset)
                continue;
            // A surface whose normal leans more than MaximumSlopeAngle from straight up is ignored
            // and does not count as floor.
            if (Vector2.Angle(hit.normal, Vector2.up) > Parameters.MaximumSlopeAngle)
                continue;
            if (hit.distance < nearest)
            {
                nearest = hit.distance;
                hitObject = hit.collider.gameObject;
            }
        }

        // The hero snaps only to a floor at or above the planned end point; with half 20, move.y
        // -10 and nearest 25, move.y becomes -5 and the hero is grounded, while a floor farther
        // down than the planned drop is left alone.
        if (hitObject != null && -(nearest - half) >= move.y)
        {
            move.y = -(nearest - half);
            State.IsCollidingBelow = true;
            StandingOn = hitObject;
        }
    }

    // 往上射线
    protected void CastRaysAbove(Bounds bounds, ref Vector2 move)
    {
        float half = bounds.extents.y;
        float rayLength = half + move.y;
        float left = bounds.min.x + 1f + move.x;
        float right = bounds.max.x - 1f + move.x;
        int mask = PlatformMask.value & ~OneWayPlatformMask.value;

        float nearest = float.MaxValue;
        for (int i = 0; i < NumberOfVerticalRays; i++)
        {
            float x = NumberOfVerticalRays > 1 ? Mathf.Lerp(left, right, (float)i / (NumberOfVerticalRays - 1)) : bounds.center.x + move.x;
            RaycastHit2D hit = Cast(new Vector2(x, bounds.center.y), Vector2.up, rayLength, mask, Color.green);
            if (hit && hit.distance < nearest)
            {
                nearest = hit.distance;
            }
        }

        if (nearest < float.MaxValue)
        {
            // A ceiling closer than the planned rise cuts the rise to the gap, never below zero,
            // and the flag makes FixedUpdate zero the upward speed.
            move.y = Mathf.Max(0f, nearest - half);
            State.IsCollidingAbove = true;
        }
    }

    /// <summary>
    /// 最近的非触发器、非自身的碰撞
    /// </summary>
    protected RaycastHit2D Cast(Vector2 origin, Vector2 direction, float distance, int mask, Color color)
    {
        Debug.DrawLine(origin, origin + direction * distance, color);
        // The first hit that is neither a trigger nor part of the hero is returned; when nothing
        // qualifies, the default hit returned tests false.
        RaycastHit2D[] hits = Physics2D.RaycastAll(origin, direction, distance, mask);
        for (int i = 0; i < hits.Length; i++)
        {
            Collider2D c = hits[i].collider;
            if (c.isTrigger || IsOwnCollider(c))
                continue;
            return hits[i];
        }
        return new RaycastHit2D();
    }

    private bool IsOwnCollider(Collider2D c)
    {
        // Walking up the parents also skips colliders on the hero's child objects.
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            if (t == transform)
                return true;
        }
        return false;
    }
}
