/*
 * Straight-flying projectile: Initialize aims and activates it, and Update moves it until
 * TimeToLive runs out. The first trigger that passes the layer mask and is not the owner reports
 * an enemy kill or a nature hit. The projectile is then destroyed, spawning DestroyedEffect if one
 * is set.
 */
using UnityEngine;
public class ChristmasSpriteProjectile : MonoBehaviour
{
    public float Speed;
    public LayerMask CollisionMask;

    public GameObject DestroyedEffect;
    public float TimeToLive;

    //自身发射物体增加水平速度
    public GameObject Owner { get; private set; }
    public Vector2 Direction { get; private set; }
    public Vector2 InitialVelocity { get; private set; }
    public void Initialize(GameObject owner, Vector2 direction, Vector2 initialVelocity)
    {

        transform.right = direction;
        Owner = owner;
        Direction = direction;
        InitialVelocity = initialVelocity;
        gameObject.SetActive(true);
    }
    void Update()
    {
        // TimeToLive is decremented in place, so it holds the remaining lifetime.
        if ((TimeToLive -= Time.deltaTime) <= 0)
        {
            DestroyProjectile();
            return;
        }
        // The shooter's horizontal speed is added by magnitude. With Speed 500 and
        // InitialVelocity.x of -300, a unit Direction moves the projectile 800 units per second in
        // world space, whichever way the shooter faces.
        transform.Translate(Direction * ((Mathf.Abs(InitialVelocity.x) + Speed) * Time.deltaTime), Space.World);
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if ((CollisionMask.value & (1 << collider.gameObject.layer)) == 0) { return; }
        if (collider.gameObject == Owner) { return; }
        if(collider.gameObject.tag=="Enemy")
        {
            if (collider.gameObject)
            {
                EnemyObject enemyObject = ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject);
                Messenger.Broadcast<EnemyObject, GameObject, GALNELOR.OperationStateCode>(SystemEventType.EN_KILL_ENEMY, enemyObject, ISingleton<GameDataManager>.Instance().Hero.Obj, GALNELOR.OperationStateCode.ScNormalAttackHit);
                ISingleton<SoundManager>.Instance().PlayAudio("effect_pussinboots_attack_hit");
            }
           
        }
        else if(collider.gameObject.tag=="Nature")
        {
            if (collider.gameObject)
            {
                NatureObject naObject = ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject);
                Messenger.Broadcast<NatureObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, naObject);
            }

        }
        // Reached for every hit that passes the mask and owner checks, whatever the tag.
        DestroyProjectile();
    }
    void DestroyProjectile()
    {
        if (DestroyedEffect != null)
        {
            GameObject effect = Instantiate(DestroyedEffect, transform.position, transform.rotation) as GameObject;
            effect.SetActive(true);
        }
        Destroy(gameObject);
    }
}
