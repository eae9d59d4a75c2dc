/*
 * Unity component that, while enabled, listens for the hero attack event and runs a timed
 * sequence. After 0.1 s it spawns or reuses one projectile at ProjectileLocation, turned to the
 * player's facing. It then marks the attack finished, and after SkillDuration more it enables
 * attacking again. The single instance in ProjectileObj is reused for every shot, an optional
 * LiveTime timer calls MyDestroy on it, and disabling the component destroys it.
 */
using UnityEngine;
using System.Collections;

public class SnowQueenSkill : MonoBehaviour
{
    public float AttackAnimatorDuration = 0.1f;
    public float SkillDuration = 2.0f;
    public float LiveTime = 5.0f;

    public GameObject Owner;

    public SnowQueenProjectile Projectile;
    public Transform ProjectileLocation;

    protected SnowQueenProjectile ProjectileObj;
    /// <summary>
    /// Handle of the pending lifetime timer, kept so the next shot can cancel it.
    /// </summary>
    private Coroutine LiveCt_;

    public ParticleSystem particle;

    void OnEnable()
    {
        Messenger.AddListener(Attack, SystemEventType.EN_HERO_ATTACK);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(Attack, SystemEventType.EN_HERO_ATTACK);
        if (null != ProjectileObj)
        {
            ProjectileObj.MyDestroy();
            Destroy(ProjectileObj.gameObject);
        }

        ProjectileObj = null;
    }

    void Attack()
    {
        StartCoroutine(AttackEnd());

        ISingleton<SoundManager>.Instance().PlayAudio("effect_queen_attack", false, true);
        ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(0.0f);
    }

    IEnumerator AttackEnd()
    {
        yield return new WaitForSeconds(0.1f);

        StoneProjectile();

        // The 0.1 s already waited is subtracted, so the flags clear AttackAnimatorDuration after
        // the event; with the default of 0.1 this wait is zero seconds.
        yield return new WaitForSeconds(AttackAnimatorDuration - 0.1f);

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;

        yield return new WaitForSeconds(SkillDuration);

        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
    }

    void StoneProjectile()
    {
        if (ProjectileLocation == null)
        {
            return;
        }

        if (LiveCt_ != null)
        {
            // Without this stop, the earlier shot's timer could end the reused projectile early.
            StopCoroutine(LiveCt_);
        }
        if (null == ProjectileObj)
        {
            ProjectileObj = (SnowQueenProjectile)Instantiate(Projectile, ProjectileLocation.position, ProjectileLocation.rotation);

            ProjectileObj.Initialize(ISingleton<GameDataManager>.Instance().Hero.Obj);
        }
        else
        {
            // Switching the object off and on runs its disable and enable handlers again before
            // the particles restart and the projectile moves back to the spawn point.
            ProjectileObj.gameObject.SetActive(false);
            ProjectileObj.gameObject.SetActive(true);

            particle.Stop();
            particle.Play();
            ProjectileObj.transform.position = ProjectileLocation.position;
            ProjectileObj.transform.rotation = ProjectileLocation.rotation;
        }

        // A player X scale of zero or less counts as facing left and forces the Y angle to 180; a
        // positive scale keeps the spawn point's Y angle.
        var owenerScaleX = ISingleton<GameDataManager>.Instance().Hero.Player.transform.localScale.x;
        var oldRotate = ProjectileObj.transform.localEulerAngles;
        ProjectileObj.transform.localEulerAngles = new Vector3(oldRotate.x, owenerScaleX > 0 ? oldRotate.y : 180.0f, oldRotate.z);

        // With a LiveTime of zero or less the projectile stays until it is reused or the component
        // is disabled.
        if (LiveTime > 0)
        {
            LiveCt_ = StartCoroutine(LiveFinished());
        }
    }

    IEnumerator LiveFinished()
    {
        yield return new WaitForSeconds(LiveTime);

        if (null != ProjectileObj)
        {
            ProjectileObj.MyDestroy();
        }
    }

    /// <summary>
    /// Casts six upward rays, each as long as the collider's height, spread evenly across the width
    /// of the projectile prefab's collider. A width of 10 gives start offsets -5, -3, -1, 1, 3, 5.
    /// Any hit returns false, and so does a prefab without a BoxCollider2D.
    /// </summary>
    bool RayCheckCreatePoint()
    {
        var proBoxCollider2D = Projectile.GetComponent<BoxCollider2D>();
        if (proBoxCollider2D == null)
        {
            return false;
        }

        var proPos = (Vector2)ProjectileLocation.position;
        var proSize = proBoxCollider2D.size;

        var leftStartPos = new Vector2(proPos.x - proSize.x / 2, proPos.y);
        var rightStartPos = new Vector2(proPos.x + proSize.x / 2, proPos.y);

        var checkStep = 6;
        var stoneHit = new RaycastHit2D[checkStep];
        var checkLen = proSize.y;

        for (int i = 0; i < checkStep; ++i)
        {
            var startPos = Vector2.Lerp(leftStartPos, rightStartPos, (float)i / (checkStep - 1));
            stoneHit[i] = UtilityFunction.PhysicsRayCast(startPos, Vector2.up, checkLen, 1860096, true, Color.yellow);
            if (stoneHit[i].collider != null)
            {
                return false;
            }
        }

        return true;
    }
}
