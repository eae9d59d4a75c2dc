/*
 * Moves a projectile straight down in its local space each frame and destroys it when TimeToLive
 * runs out. Hitting a Hero-tagged collider broadcasts the hero kill event and sets the owning
 * skill's SuccessfulAttack; hitting a Nature-tagged one forwards a collision event to that object.
 * Both hits then destroy the projectile and spawn its optional impact effect.
 */
using UnityEngine;

internal class SusliksMageBullet : MonoBehaviour
{
	
	SusliksMageSkill Owner;

	public float speed;
	public float startTime;
	public GameObject DestroyedEffect;
	public float TimeToLive;
	public LayerMask CollisionMask;

	/// <summary>
	/// Must run before any Hero hit, since that hit writes to Owner.
	/// </summary>
	public void Initialize(SusliksMageSkill owner)
	{
		Owner = owner;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (gameObject.activeSelf)
		{
			if ((TimeToLive -= Time.deltaTime) <= 0)
			{
				Destroy(gameObject);
				return;
			}
			transform.Translate(Vector3.down * speed * Time.deltaTime);
		}
    }
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Hero")
		{
			Messenger.Broadcast(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
			Owner.SuccessfulAttack = true;
			DestroyProjectile();
		}
		else if (collider.gameObject.tag == "Nature")
		{
			Messenger.Broadcast(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject));
			DestroyProjectile();
		}
	}

	private void DestroyProjectile()
	{
		if (DestroyedEffect != null)
		{
			GameObject impact = Instantiate(DestroyedEffect, transform.position, transform.rotation) as GameObject;
			impact.SetActive(true);
		}
		Destroy(gameObject);
	}
}
