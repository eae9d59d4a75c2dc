/*
 * Flies a thrown projectile (Candy Annie's candy) along an arc: SetForce gives its starting speed,
 * then every frame gravity pulls it down and a ray along its path looks for a platform, enemy,
 * nature object or box. On the first hit it stops at the contact point and sends
 * EN_COLLIDER_OBJECT_EVENT_END with itself; the projectile's own script then explodes it.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour
{
    public float Gravity = -1500f;              // 重力
    public LayerMask CollisionMask = 813568;    // Platforms, Enemies, MovingPlatforms, OneWayPlatforms, NatureCan, Box

    protected Vector2 _speed;
    protected bool _isFlying;

    public void SetForce(Vector2 force)
    {
        _speed = force;
        _isFlying = true;
    }

    void Update()
    {
        if (!_isFlying || ISingleton<GameDataManager>.Instance().IsPauseGame)
            return;

        float dt = Time.deltaTime;
        if (dt <= 0f)
            return;
        _speed.y += Gravity * dt;
        Vector2 delta = _speed * dt;
        Vector2 origin = transform.position;

        RaycastHit2D[] hits = Physics2D.RaycastAll(origin, delta.normalized, delta.magnitude, CollisionMask.value);
        for (int i = 0; i < hits.Length; i++)
        {
            Collider2D c = hits[i].collider;
            if (c.isTrigger && !c.CompareTag("Enemy") && !c.CompareTag("Nature") && !c.CompareTag("NatureParent"))
                continue;
            _isFlying = false;
            transform.position = new Vector3(hits[i].point.x, hits[i].point.y, transform.position.z);
            Messenger.Broadcast<ProjectileController>(SystemEventType.EN_COLLIDER_OBJECT_EVENT_END, this);
            return;
        }

        transform.position += new Vector3(delta.x, delta.y, 0f);
    }
}
