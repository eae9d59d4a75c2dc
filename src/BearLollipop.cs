using UnityEngine;


//棒棒糖
internal class BearLollipop: MonoBehaviour
{
	// Handle to the owner.
	private GameObject Owner;
	
	// Projectile time-to-live.
	public float TimeToLive;
	
	// Projectile direction.
	public Vector2 Direction;
	
	// Projectile speed.
	public float Speed;
	
	// Projectile destrouct effect.
	public GameObject DestroyedEffect;

	// Collision Mask.
	public LayerMask CollisionMask;


	public void Initialize(GameObject owner, Vector2 direction)
	{
		Owner = owner;
		Direction = direction;

		//显示
		gameObject.SetActive(true);
	}
	
	private void Update()
	{
		if (gameObject.activeSelf)	
		{
			if ((TimeToLive -= Time.deltaTime) <= 0)
			{
				Destroy(gameObject);
				return;
			}
			
			// Update projectile position.
			transform.Translate(Direction * Speed * Time.deltaTime,Space.World);
		}
	}
	
	private void OnTriggerEnter2D(Collider2D collider)
	{
		// Check what the projectile hit and act accordingly.
		if((CollisionMask.value & (1 << collider.gameObject.layer)) == 0)
			return;

		//忽略自己
		if(collider.gameObject == Owner)
			return;

		if(collider.gameObject.tag == "Hero")
		{
			//击中Hero
			if(collider.gameObject)
				Messenger.Broadcast(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
		}
		else if(collider.gameObject.tag == "Nature")
		{
			if(collider.gameObject)
				Messenger.Broadcast(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject));
		}

		// Destroy projectile.
		DestroyProjectile();
	}
	
	private void DestroyProjectile()
	{
		// Check for destroyed effect.
		if (DestroyedEffect != null)
		{
			// Instantiate effect.
			GameObject effect = Instantiate(DestroyedEffect, transform.position, transform.rotation) as GameObject;
			effect.SetActive(true);
		}

		// Destroy projectile.
		Destroy(gameObject);
	}
}
