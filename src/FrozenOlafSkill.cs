/*
 * Listens for the hero-attack event while enabled. After a short delay it places a single reusable
 * projectile at ProjectileLocation, facing the way the hero faces, then restores the hero's attack
 * flags in timed steps. Attack starts AttackEnd, which calls StartAttackAnim and then
 * CreateProjectile; the first call instantiates the projectile, and later calls reinitialise and
 * move the same instance. Each placement restarts a LiveFinished timer that replays the particle
 * and disables the projectile after nLiveTime seconds. Disabling the component unsubscribes it and
 * destroys the projectile, so the next enable starts from nothing.
 */
using UnityEngine;
using System.Collections;
using GALNELOR;

public class FrozenOlafSkill : MonoBehaviour 
{
    public FrozenOlafProjectile ProjectileObj;
    public Transform ProjectileLocation;
    public ParticleSystem particle;
    public float AttackAnimatorDuration = 0.1f;

    /// <summary>
    /// 技能持续时间
    /// </summary>
    public float SkillDuration = 2.0f;

    /// <summary>
    /// Lifetime in seconds before LiveFinished disables a placed projectile; zero or less starts no
    /// timer, so the projectile stays until it is replaced or this component is disabled.
    /// </summary>
    public float nLiveTime = 5f;                     //生存时间，段时间生存完投射物消灭

    /// <summary>
    /// The single projectile instance, kept and reused across attacks.
    /// </summary>
    protected FrozenOlafProjectile Projectile = null;   //投射物

    /// <summary>
    /// Handle of the running LiveFinished timer, stopped before each new placement so that an
    /// earlier timer cannot end the fresh projectile early.
    /// </summary>
    private Coroutine _CorLiveFinished;             //离开状态的协程

    void OnEnable()
    {
        Messenger.AddListener(this.Attack, SystemEventType.EN_HERO_ATTACK);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(this.Attack, SystemEventType.EN_HERO_ATTACK);

        if (null != Projectile)
        {
            // The projectile's own disable handler runs before its object is destroyed, and
            // clearing the reference makes CreateProjectile instantiate a new one next time.
            Projectile.OnGameObjectDisable();
            Destroy(Projectile.gameObject);
        }
        Projectile = null;
    }

    void Attack()
    {
        StartCoroutine(AttackEnd());
        // Horizontal movement stops at once, while the projectile only appears later from the
        // coroutine.
        ISingleton<GameDataManager>.Instance().Hero.
            Player.SetHorizontalMove(0f);
    }

    IEnumerator AttackEnd()
    {
        yield return new WaitForSeconds(0.1f);
        StartAttackAnim();
        // The total delay from the attack event to the flag changes is AttackAnimatorDuration;
        // e.g. 0.3 gives waits of 0.1 then 0.2 seconds.
        yield return new WaitForSeconds(AttackAnimatorDuration - 0.1f);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        // Attack permission returns SkillDuration seconds after the flags change; with the
        // defaults that is 0.1 + 0 + 2.0 = 2.1 seconds after the event.
        yield return new WaitForSeconds(SkillDuration);
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
    }

    void StartAttackAnim()
    {
        if (Projectile != null)
        {
            // An existing projectile is hidden before it is reinitialised and moved.
            Projectile.gameObject.SetActive(false);
            CreateProjectile();
        }
        else
        {
            CreateProjectile();
        }
    }

    void CreateProjectile()
    {
        // Without a spawn point nothing is placed and no lifetime timer starts.
        if (ProjectileLocation == null)
        {
            return;
        }

        if (_CorLiveFinished != null)
        {
            StopCoroutine(_CorLiveFinished);
        }

        if (null == Projectile)
        {
            // First use instantiates the ProjectileObj prefab at the spawn point and binds it to
            // the hero's object.
            Projectile = (FrozenOlafProjectile)GameObject.Instantiate(ProjectileObj, ProjectileLocation.position, ProjectileLocation.rotation);
            Projectile.Initialize(ISingleton<GameDataManager>.Instance().Hero.Obj);
        }
        else
        {
            // The reuse path reinitialises the projectile with the hero before moving it to the
            // spawn point.
            Projectile.Initialize(ISingleton<GameDataManager>.Instance().Hero.Obj);
            Projectile.transform.position = ProjectileLocation.position;
            Projectile.transform.rotation = ProjectileLocation.rotation;
        }

        if (particle != null)
        {
            particle.Stop();
        }

        // The sign of the hero's x scale gives the facing: positive keeps the prefab's y angle,
        // and zero or negative uses 180. E.g. a prefab y of 0 with scale x -1 gives y = 180.
        float direction = ISingleton<GameDataManager>.Instance().Hero.Player.transform.localScale.x;
        // Angles are read from the prefab, not the instance, so reusing the instance cannot stack
        // flips.
        Vector3 rotation = ProjectileObj.transform.localEulerAngles;
        Projectile.transform.localEulerAngles = new Vector3(rotation.x, direction > 0 ? rotation.y : 180f, rotation.z);

        if (nLiveTime > 0)
        {
            _CorLiveFinished = StartCoroutine(LiveFinished());
        }
    }

    IEnumerator LiveFinished()
    {
        yield return new WaitForSeconds(nLiveTime);

        // The projectile is only disabled here, not destroyed, so it stays referenced for reuse on
        // the next attack.
        if (null != Projectile)
        {
            if (particle != null)
            {
                particle.Stop();
                particle.Play();
            }
            Projectile.OnGameObjectDisable();
        }
    }
}
