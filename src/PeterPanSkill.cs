/*
 * Drives the Peter Pan hero's ranged attack and flight. On the hero-attack event, ShootOnce starts
 * the AttackEnd coroutine. That coroutine waits 0.2 s, has FireProjectile spawn and aim a
 * PeterPanProjectile, then clears Attacking, sets AttackFinished and finally re-enables attacks.
 * Fly-start and UI jump-end events switch the flying state and speed ratio on and off, and
 * posFlyStart and bFirst carry a flight's starting position from MyFlyStart to MyFlyEnd. In
 * MyFlyEnd, the horizontal distance covered can unlock an achievement. Listeners are added in
 * OnEnable and removed in OnDisable, so events reach the component only while it is enabled.
 */
using UnityEngine;
using System.Collections;
using GALNELOR;

/// <summary>
/// Peter Pan skill controller.
/// </summary>
public class PeterPanSkill : MonoBehaviour
{
    /// <summary>
    /// When false, FireProjectile zeroes both input axes, so every shot goes sideways toward the
    /// side the parent faces.
    /// </summary>
    public bool EightDirectionShooting;
    /// <summary>
    /// Rounds each axis to -1, 0 or 1 before the angle is taken; for example, input (0.6, 0.4)
    /// becomes (1, 0) and fires sideways.
    /// </summary>
    public bool StrictEightDirectionShooting;
    public PeterPanProjectile Projectile;
    public GameObject GunRotationCenter;
    public Transform ProjectileLocation;

    public float AttackAnimatorDuration = 0.1f;
    public float SkillDuration = 2.0f;
    /// <summary>
    /// Speed ratio passed to SetObjSpeed while flying; MyFlyEnd restores the controller through
    /// ResetParameters.
    /// </summary>
    public float FlyingRatio = 0.1f;
    protected float _horizontalMove;
    protected float _verticalMove;
    private float nFlyDistance;
    /// <summary>
    /// Parent's local position when the current flight was recorded; MyFlyEnd measures from it and
    /// then overwrites it with the landing position.
    /// </summary>
    private Vector3 posFlyStart;
    /// <summary>
    /// True once a start position has been taken for the current flight, so later fly-start events
    /// neither reset speed nor move the start point; MyFlyEnd clears it.
    /// </summary>
    private bool bFirst = false;

    private void OnEnable()
    {
        Messenger.AddListener(ShootOnce, SystemEventType.EN_HERO_ATTACK);

        Messenger.AddListener(MyFlyStart, SystemEventType.EN_FLY_START);
        Messenger.AddListener(MyFlyEnd, UIEventType.EN_UI_JUMP_END);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener(ShootOnce, SystemEventType.EN_HERO_ATTACK);

        Messenger.RemoveListener(MyFlyStart, SystemEventType.EN_FLY_START);
        Messenger.RemoveListener(MyFlyEnd, UIEventType.EN_UI_JUMP_END);
    }

    private void ShootOnce()
    {
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.MIDLLE;
        // Each attack event starts its own coroutine, and nothing here stops an earlier one, so
        // rapid events overlap.
        StartCoroutine(AttackEnd());

        ISingleton<SoundManager>.Instance().PlayAudio("effect_peterpan_attack", false);
    }

    /// <summary>
    /// With the defaults, the shot fires at 0.2 s and Attacking clears at 0.3 s. AttackEnabled is
    /// restored after a further SkillDuration - 0.15 = 1.85 s, about 2.15 s after the event.
    /// </summary>
    private IEnumerator AttackEnd()
    {
        ShootStop();
        yield return new WaitForSeconds(0.2f);
        FireProjectile();
        yield return new WaitForSeconds(AttackAnimatorDuration);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        yield return new WaitForSeconds(SkillDuration - 0.15f);
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
    }

    public void MyFlyStart()
    {
        // Only an airborne hero that is not dashing can start flying; on the ground or while
        // dashing the event is ignored.
        if (!ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded  && !ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Dashing)
        {
            FSMFlyingContext ctx = new FSMFlyingContext();
            ctx.actionName = ActionHelper.Flying;
            ctx.startActionName = ActionHelper.Flying;
            ctx.interrupt = true;
            ISingleton<GameDataManager>.Instance().Hero.UpdateFSM(FSMStateSet.Flying, ctx);

            // Object speed is reset only on the first fly-start of a flight, before the flying
            // ratio is applied.
            if (!bFirst)
            {
                ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
                
            }
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsFlying = true;
            ISingleton<GameDataManager>.Instance().Hero.Controller.SetObjSpeed(FlyingRatio);
            // The start point is captured once per flight, and only when the parent's y differs
            // from the stored start y.
            if ((transform.parent.localPosition.y != posFlyStart.y) && (!bFirst))
            {
                posFlyStart = transform.parent.localPosition;
                bFirst = true;
            }
        }
    }

    
    public void MyFlyEnd()
    {
        if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsFlying)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsFlying = false;
            ISingleton<GameDataManager>.Instance().Hero.Controller.ResetParameters();
            // Only horizontal distance counts; for example, a start x of 20 and a landing x of 150
            // give 130, which meets the 100 threshold.
            nFlyDistance = Mathf.Abs(transform.parent.localPosition.x - posFlyStart.x);
            // The landing position stays as the start point for the next flight if MyFlyStart
            // records no new one.
            posFlyStart = transform.parent.localPosition;
            bFirst = false;

            // Levels 2001, 2002 and 2003 never grant this achievement, whatever the distance.
            if (nFlyDistance >= 100 && (ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2001) && (ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2002) && (ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2003))
            {
                ISingleton<UserInfoMgr>.Instance().SetAchievementState(41, AchievementGetType.kCanGet);
            }
        }
    }

    private void ShootStop()
    {
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.MIDLLE;
    }

    private void FireProjectile()
    {
        float horizontalMove = _horizontalMove;
        float verticalMove = _verticalMove;

        if (ProjectileLocation == null)
        {
            return;
        }

        if (!EightDirectionShooting)
        {
            horizontalMove = 0;
            verticalMove = 0;
        }

        if (StrictEightDirectionShooting)
        {
            horizontalMove = Mathf.Round(horizontalMove);
            verticalMove = Mathf.Round(verticalMove);
        }

        // Atan2(x, y) gives the angle clockwise from straight up: (0, 1) gives 0° and (1, 0) gives
        // 90°.
        float angle = Mathf.Atan2(horizontalMove, verticalMove) * Mathf.Rad2Deg;
        Vector2 forceVector = Vector2.up;

        // With no input the shot goes sideways: 90° when the parent's x scale is positive and -90°
        // otherwise.
        if (horizontalMove > -0.1f && horizontalMove < 0.1f && verticalMove > -0.1f && verticalMove < 0.1f)
        {
            bool facingRight = transform.parent.localScale.x > 0.0f;
            angle = facingRight ? 90.0f : -90.0f;
        }

        // These checks run in order and the last match wins; the final vertical check sets MIDLLE
        // whenever |vertical| < 0.1, including when there is no input.
        if (Mathf.Abs(horizontalMove) < 0.1f && verticalMove > 0.1f)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.UP;
        }

        if (Mathf.Abs(horizontalMove) > 0.1f && verticalMove > 0.1f)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.RIGHTUP;
        }

        if (Mathf.Abs(horizontalMove) > 0.1f && verticalMove < -0.1f)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.RIGHTDOWN;
        }

        if (Mathf.Abs(horizontalMove) < 0.1f && verticalMove < -0.1f)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.DOWN;
        }

        if (Mathf.Abs(verticalMove) < 0.1f)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.MIDLLE;
        }

        bool isFacingRight = transform.parent.localScale.x > 0.0f;
        float heroFaceDir = isFacingRight ? 1 : -1;

        // Rotating up by -angle turns the clockwise angle into a direction; for example, 90° gives
        // (1, 0) and -90° gives (-1, 0).
        forceVector = (Vector2)(Quaternion.Euler(0, 0, -angle) * forceVector);
        // Gun rotation flips the angle by facing: facing right at 90° and facing left at -90° both
        // give 0°, and straight up gives 90°.
        GunRotationCenter.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -angle * heroFaceDir + 90.0f));
        PeterPanProjectile projectile = (PeterPanProjectile)Instantiate(Projectile, ProjectileLocation.position, ProjectileLocation.rotation);
        // The projectile also receives the hero controller's current speed.
        projectile.Initialize(this.gameObject, forceVector, ISingleton<GameDataManager>.Instance().Hero.Controller.Speed);
    }
}
