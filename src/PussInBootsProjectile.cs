/*
 * A projectile that flies in a straight line. Initialize sets its owner, direction and the
 * shooter's velocity and activates it, and Update moves it each frame until TimeToLive runs out.
 * The first trigger hit that passes the layer and owner checks, or the timeout, destroys it,
 * spawning DestroyedEffect when one is set.
 */
using UnityEngine;
using GALNELOR;

public class PussInBootsProjectile : MonoBehaviour
{
    public float Speed;
    public LayerMask CollisionMask;
    public GameObject DestroyedEffect;
    public float TimeToLive;

    public GameObject Owner { get; private set; }

    public Vector2 Direction { get; private set; }

    public Vector2 InitialVelocity { get; private set; }

    /// <summary>
    /// Initializes the time and direction of this projectile.
    /// </summary>
    public void Initialize(GameObject owner, Vector2 direction, Vector2 initialVelocity)
    {
        // Points the object's right axis along the flight direction so it faces the way it
        // travels.
        transform.right = direction;
        Owner = owner;
        Direction = direction;
        InitialVelocity = initialVelocity;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// TimeToLive is counted down in place, so it always holds the remaining life.
    /// </summary>
    private void Update()
    {
        //移动与子弹销毁
        if ((TimeToLive -= Time.deltaTime) <= 0)
        {
            DestroyProjectile();
        }
        else
        {
            // The sign of the shooter's x velocity is ignored: Speed 500 with InitialVelocity.x of
            // -200 moves 700 units per second along Direction.
            transform.Translate(Direction * ((Mathf.Abs(InitialVelocity.x) + Speed) * Time.deltaTime), 0);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if ((CollisionMask.value & (1 << collider.gameObject.layer)) == 0)
        {
            return;
        }
        if (collider.gameObject == Owner)
        {
            return;
        }

        if (collider.gameObject.tag == "Enemy")
        {
            Messenger.Broadcast(SystemEventType.EN_KILL_ENEMY, ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject), ISingleton<GameDataManager>.Instance().Hero.Obj, OperationStateCode.ScNormalAttackHit);
            ISingleton<SoundManager>.Instance().PlayAudio("effect_pussinboots_attack_hit", false);
        }
        else if (collider.gameObject.tag == "Nature")
        {
            Messenger.Broadcast(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject));
        }
        // Any collider that passes the layer and owner checks destroys the projectile, tagged or
        // not.
        DestroyProjectile();
    }

    /// <summary>
    /// Destroys the projectile and eventually shows a destruction effect.
    /// </summary>
    private void DestroyProjectile()
    {
        if (DestroyedEffect != null)
        {
            GameObject effect = Instantiate(DestroyedEffect, transform.position, transform.rotation) as GameObject;
            effect.SetActive(true);
        }
        Destroy(gameObject);
    }
}
