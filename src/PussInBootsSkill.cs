/*
 * Fires Puss in Boots' ranged shot when the hero-attack event arrives, with the same timing and
 * aiming steps as the Peter Pan skill but without flight. ShootOnce plays the sound and starts
 * AttackEnd. After 0.2 s, AttackEnd has FireProjectile spawn a PussInBootsProjectile, then clears
 * Attacking and sets AttackFinished. SkillDuration - 0.15 s later it restores AttackEnabled.
 */
using UnityEngine;
using System.Collections;

public class PussInBootsSkill : MonoBehaviour
{
    /// <summary>
    /// When false, both input axes are zeroed and the shot goes sideways toward the side the parent
    /// faces.
    /// </summary>
    public bool EightDirectionShooting;
    /// <summary>
    /// Rounds each axis to -1, 0 or 1; for example, (0.3, -0.7) becomes (0, -1) and fires straight
    /// down.
    /// </summary>
    public bool StrictEightDirectionShooting;
    public PussInBootsProjectile Projectile;
    public GameObject GunRotationCenter;
    public Transform ProjectileLocation;

    public float AttackAnimatorDuration = 0.1f;
    public float SkillDuration = 2.0f;

    protected float _horizontalMove;             
    protected float _verticalMove;            


    private void Start()
    {
    }

    private void OnEnable()
    {
        Messenger.AddListener(ShootOnce, SystemEventType.EN_HERO_ATTACK);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener(ShootOnce, SystemEventType.EN_HERO_ATTACK);
    }

    private void ShootOnce()
    {
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.MIDLLE;
        // Overlapping attack events each start their own coroutine.
        StartCoroutine(AttackEnd());

        ISingleton<SoundManager>.Instance().PlayAudio("effect_pussinboots_attack", false);
    }

    private IEnumerator AttackEnd()
    {
        ShootStop();
        yield return new WaitForSeconds(0.2f);
        FireProjectile();
        yield return new WaitForSeconds(AttackAnimatorDuration);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        // With the defaults this wait is 1.85 s, so attacks are re-enabled about 2.15 s after the
        // event.
        yield return new WaitForSeconds(SkillDuration - 0.15f);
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

        // The angle is measured clockwise from up: input (0, -1) gives 180°, which the rotation
        // below turns into a downward direction.
        float angle = Mathf.Atan2(horizontalMove, verticalMove) * Mathf.Rad2Deg;
        Vector2 forceVector = Vector2.up;

        // With no input the shot fires sideways toward the facing side, at 90° or -90°.
        if (horizontalMove > -0.1f && horizontalMove < 0.1f && verticalMove > -0.1f && verticalMove < 0.1f)
        {
            bool facingRight = transform.parent.localScale.x > 0.0f;
            angle = facingRight ? 90.0f : -90.0f;
        }

        // Later matches override earlier ones, and any |vertical| below 0.1 ends as MIDLLE.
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

        // forceVector and the gun rotation both come from the same angle; facing left mirrors the
        // gun's rotation.
        forceVector = (Vector2)(Quaternion.Euler(0, 0, -angle) * forceVector);
        GunRotationCenter.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -angle * heroFaceDir + 90.0f));
        PussInBootsProjectile projectile = (PussInBootsProjectile)Instantiate(Projectile, ProjectileLocation.position, ProjectileLocation.rotation);
        // The hero controller's speed becomes InitialVelocity, and the projectile adds its
        // absolute x to Speed.
        projectile.Initialize(this.gameObject, forceVector, ISingleton<GameDataManager>.Instance().Hero.Controller.Speed);
    }
}
