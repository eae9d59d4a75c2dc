/*
 * Fires one NinjaFrogProjectile for each hero attack event received while enabled. ShootOnce
 * resets the firing direction, plays a sound and runs AttackEnd. AttackEnd fires after 0.05s,
 * clears the attack flags after AttackAnimatorDuration, and re-enables attacking after the
 * remainder of SkillDuration. FireProjectile turns the stored input axes into an angle, sets
 * FiringDirection, rotates the gun, and spawns the shot with the hero controller's speed.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;
using System.Collections.Generic;

public class NinjaFrogSkill : MonoBehaviour {

    public bool EightDirectionShooting;
    public bool StrictEightDirectionShooting;

    public float AttackAnimatorDuration = 0.1f;
    public float SkillDuration = 2.0f;

    public NinjaFrogProjectile Projectile;
    public GameObject GunRotationCenter;
    public Transform ProjectileLocation;

    /// <summary>
    /// FireProjectile reads these input axes; this class itself never assigns them.
    /// </summary>
    protected float _horizontalMove;
    protected float _verticalMove;

    void Start() {

    }
    void OnEnable() {
        Messenger.AddListener(ShootOnce, SystemEventType.EN_HERO_ATTACK);
    }
    void OnDisable() {
        Messenger.RemoveListener(ShootOnce, SystemEventType.EN_HERO_ATTACK);
    }

    void ShootOnce()
    {
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.MIDLLE;
        StartCoroutine(AttackEnd());
        ISingleton<SoundManager>.Instance().PlayAudio("effect_peterpan_attack", false, true);
    }
    
    IEnumerator AttackEnd(){
        ShootStop();
        yield return new WaitForSeconds(0.05f);
        FireProjectile();  
        // With the defaults, the shot fires at 0.05s, the flags change at 0.15s, and attacking is
        // re-enabled at 0.15 + 1.85 = 2.0s. Subtracting 0.15 makes the whole cycle last exactly
        // SkillDuration.
        yield return new WaitForSeconds(AttackAnimatorDuration);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;  
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;                                  
        yield return new WaitForSeconds(SkillDuration - 0.15f);
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
    }
    
    void ShootStop()
    {
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.MIDLLE;
    }

    private void FireProjectile()
    {
        float horizontalMove = _horizontalMove;
        float verticalMove = _verticalMove;
        if (ProjectileLocation == null)
        {
            return ;
        }
        
        if (EightDirectionShooting == false)
        {
            // Zeroing the input sends the shot into the facing-only case below.
            horizontalMove = 0;
            verticalMove = 0;
        }

        if (StrictEightDirectionShooting == true)
        {
            // Snaps the input to whole steps, so (0.6, -0.4) becomes (1, 0) and only eight
            // directions remain.
            horizontalMove = Mathf.Round(horizontalMove);
            verticalMove = Mathf.Round(verticalMove);
        }

        // Atan2(x, y) measures the angle clockwise from up: (0, 1) gives 0, (1, 0) gives 90 and
        // (0, -1) gives 180.
        float angle = Mathf.Atan2(horizontalMove, verticalMove) * Mathf.Rad2Deg;
        Vector2 direction = Vector2.up;

        //水平上下左右控制方向计算
        if (horizontalMove > -0.1f && horizontalMove < 0.1f && verticalMove > -0.1f && verticalMove < 0.1f)
        {
            // With no input in either axis, the shot goes along the facing: 90 when the parent's x
            // scale is positive, -90 otherwise.
            bool yuanshiDirction = transform.parent.localScale.x > 0;
            angle = yuanshiDirction ? 90 : -90; 
        }

        //向上射击
        if (horizontalMove > -0.1f && horizontalMove < 0.1f && verticalMove > 0.1f)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.UP;
        }

        //斜上射击
        if (Mathf.Abs(horizontalMove) > 0.1f && verticalMove > 0.1f)
        {
            // RIGHTUP is set for either horizontal sign; the same holds for RIGHTDOWN below.
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.RIGHTUP;
        }

        //斜下射击
        if (Mathf.Abs(horizontalMove) > 0.1f && verticalMove < -0.1f)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.RIGHTDOWN;
        }
        //向下射击
        if (horizontalMove > -0.1f && horizontalMove < 0.1f && verticalMove < -0.1f)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.DOWN;
        }
        
        //左右射击
        if (verticalMove > -0.1f && verticalMove < 0.1f)
        {
            ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.FiringDirection = PlayerFiringDirection.MIDLLE;
        }

        bool HeroDirection = transform.parent.localScale.x > 0;
        float dir = HeroDirection ? 1 : -1;
        // Rotates up by -angle, so an angle of 90 gives (1, 0) and -90 gives (-1, 0).
        direction = Quaternion.Euler(0, 0, -angle) * direction;
        // Multiplying by dir compensates for the mirrored parent. Facing right with angle 90 gives
        // z = 0, and facing left with angle -90 and dir -1 also gives z = 0.
        GunRotationCenter.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -angle *dir + 90));
        NinjaFrogProjectile projectile = Instantiate(Projectile, ProjectileLocation.position, ProjectileLocation.rotation) as NinjaFrogProjectile;
        // The owner passed in is this skill's object, so the projectile's owner check compares
        // contacts against it.
        projectile.Initialize(this.gameObject, direction, ISingleton<GameDataManager>.Instance().Hero.Controller.Speed);
    }
}
