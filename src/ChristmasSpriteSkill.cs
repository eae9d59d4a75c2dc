/*
 * Fires a ChristmasSpriteProjectile on each EN_HERO_ATTACK. A coroutine waits for the hero's
 * launch animation, fires, then clears the attack flags and re-enables attacks after
 * SkillDuration. FireProjectile turns the stored horizontal and vertical move values into an
 * angle, falling back to the facing side when both are near zero. It then sets the hero's
 * FiringDirection, rotates the gun pivot and spawns the projectile with the hero's current speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ChristmasSpriteSkill : MonoBehaviour
{
    public bool  EightDirectionShooting; // if this is true, the weapon will shoot in 8 directions based on input
    public bool StrictEightDirectionShooting;
    public ChristmasSpriteProjectile Projectile; // the projectile prefab to instantiate on weapon use
    public GameObject GunRotationCenter;
    public Transform ProjectileLocation; 
    protected float _horizontalMove; 
    protected float _verticalMove; 
    public float AttackAnimatorDuration = 0.1f;
    public float SkillDuration = 2f;

    void Start()
    {
    }
    void OnEnable()
    {
        Messenger.AddListener(ShootOnce, SystemEventType.EN_HERO_ATTACK);

    }
    void OnDisable()
    {
        Messenger.RemoveListener(ShootOnce, SystemEventType.EN_HERO_ATTACK);
    }
    private void ShootOnce()
    {
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.MIDLLE;
        StartCoroutine(AttackEnd());
        ISingleton<SoundManager>.Instance().PlayAudio("effect_peterpan_attack");
    }
    /// <summary>
    /// Timeline with the defaults in the Launching state: the shot leaves at 0.15 + 0.2 = 0.35 s,
    /// the attack flags clear at 0.45 s, and AttackEnabled returns 1.85 s later, at 2.3 s.
    /// MoveLaunch waits 0.1 s instead of 0.2 s, and other states add no wait.
    /// </summary>
    private IEnumerator AttackEnd()
    {
        ShootStop();
        yield return new WaitForSeconds(0.15f);
        if (ISingleton<GameDataManager>.Instance().Hero.CurrentFSMState == GALNELOR.FSMStateSet.Launching)
            yield return new WaitForSeconds(0.2f);
        else if (ISingleton<GameDataManager>.Instance().Hero.CurrentFSMState == GALNELOR.FSMStateSet.MoveLaunch)
            yield return new WaitForSeconds(0.1f);
        FireProjectile();
        yield return new WaitForSeconds(AttackAnimatorDuration);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        yield return new WaitForSeconds(SkillDuration -0.15f);
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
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
        // Without eight-direction shooting both axes are zeroed, so the shot goes horizontally
        // toward the facing side.
        if (!EightDirectionShooting)
        {
            horizontalMove = 0;
            verticalMove = 0;
        }
        if (StrictEightDirectionShooting)
        {
            // Rounds each axis, so for inputs in -1..1 the angle snaps to a multiple of 45
            // degrees.
            horizontalMove = Mathf.Round(horizontalMove);
            verticalMove = Mathf.Round(verticalMove);
        }
        // The angle is measured from straight up, positive toward +x, because x is the first Atan2
        // argument: (1, 0) gives 90 and (0, 1) gives 0.
        float angle = Mathf.Atan2(horizontalMove, verticalMove) * Mathf.Rad2Deg;

        Vector2 firingDirection = Vector2.up;
        if ((horizontalMove > -0.1f && horizontalMove < 0.1f && verticalMove > -0.1f && verticalMove < 0.1f))
        {
            // With near-zero input, the parent's x scale picks 90 when facing right and -90 when
            // facing left.
            bool isFacingRight = (this.transform.parent.localScale.x > 0f);
            angle = isFacingRight ? 90 : -90;

        }
        // These checks run in order and later ones override earlier ones. The last sets MIDLLE
        // whenever the vertical input is near zero. RIGHTUP and RIGHTDOWN test the horizontal
        // magnitude, so left diagonals map to them too.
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
        bool facingRight = (this.transform.parent.localScale.x > 0f);
        float directionFlip = facingRight ? 1 : -1;
        // Rotating up by -angle gives the travel vector: 90 yields (1, 0) and -90 yields (-1, 0).
        firingDirection = Quaternion.Euler(0, 0, -angle) * firingDirection;
        // The flip offsets the parent's mirroring: facing right with angle 90 and facing left with
        // angle -90 both give a gun rotation of 0.
        GunRotationCenter.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -angle * directionFlip+90f));

        ChristmasSpriteProjectile projectileObj = (ChristmasSpriteProjectile)Instantiate(Projectile, ProjectileLocation.position, ProjectileLocation.rotation);

        // The projectile's owner is this skill's object, not the hero.
        projectileObj.Initialize(gameObject, firingDirection, ISingleton<GameDataManager>.Instance().Hero.Controller.Speed);
    }
}
