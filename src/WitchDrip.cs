/*
 * Projectile that flies in a gravity arc toward a given point. When it touches a hero or a nature
 * object it reports the hit; when it touches those or the ground it destroys itself, leaving an
 * optional effect. Initialize must run first to set the launch velocity; FixedUpdate then moves it
 * under gravity.
 */
using UnityEngine;

public class WitchDrip : MonoBehaviour
{
    private GALNELOR.WitchSkill Owner;
    public float speed;
    public GameObject DestroyedEffect;
    public LayerMask CollisionMask;

    private Vector2 g;                      //重力
    private Vector2 speedVector2;
    /// <summary>
    /// Time since launch; the gravity velocity grows with it.
    /// </summary>
    private float dTime = 0;
    /// <summary>
    /// Flight time in seconds: straight-line distance divided by speed.
    /// </summary>
    private float cost;

    public float Gravity = -120;

    /// <summary>
    /// direction is the target point, and the horizontal speed points toward it. The upward start
    /// speed, -0.5 × Gravity × cost, is cancelled by gravity at cost/2, so the arc peaks halfway.
    /// For example, distance 10 and speed 5 give cost 2, and with Gravity -120 the start speed is
    /// 120.
    /// </summary>
    public void Initialize(GALNELOR.WitchSkill owner, Vector2 direction)
    {
        Owner = owner;
        gameObject.SetActive(true);
        //求子弹的飞行时间 = (两点距离 / 飞行速度)
        Vector2 SelfPos = this.transform.position;

        Vector2 vec2 = SelfPos - direction;

        float fLength = Mathf.Sqrt(vec2.sqrMagnitude);
        cost = fLength / speed;

        //确定方向
        int nDir = vec2.x > 0 ? -1 : 1;

        speedVector2 = new Vector2(speed * nDir, -0.5f * Gravity * cost);

    }

    /// <summary>
    /// Each physics step moves by the fixed launch velocity plus the velocity gravity has built up,
    /// using local-space Translate.
    /// </summary>
    void FixedUpdate()
    {
        dTime += Time.fixedDeltaTime;
        g.y = Gravity * dTime;//力 = 重力 X 时间

        this.transform.Translate(speedVector2 * Time.fixedDeltaTime);     //运动方向
        this.transform.Translate(g * Time.fixedDeltaTime);
    }

    /// <summary>
    /// Colliders with other tags are ignored and the projectile keeps flying.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            if (collider.gameObject != null)
            {
                Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
                DestroyProjectile();
            }
        }
        else if (collider.gameObject.tag == "Nature")
        {
            if (collider.gameObject != null)
            {
                Messenger.Broadcast<NatureObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject));
                DestroyProjectile();
            }
        }
        else if (collider.gameObject.tag == "EarthRoad")
        {
            if (collider.gameObject != null)
            {
                DestroyProjectile();
            }

        }

    }

    /// <summary>
    /// Spawns a copy of the effect at the projectile's pose, then destroys the projectile.
    /// </summary>
    private void DestroyProjectile()
    {
        if (DestroyedEffect != null)
        {
            GameObject effect = Instantiate(DestroyedEffect, this.transform.position, this.transform.rotation) as GameObject;
            effect.SetActive(true);
        }
        Destroy(this.gameObject);
    }
}
