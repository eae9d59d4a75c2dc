/*
 * Broadcasts the hero-kill event with the current hero whenever a Hero-tagged collider enters.
 */
using UnityEngine;

public class SprayObjectAttack : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.CompareTag("Hero"))
		{
			Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO , ISingleton<GameDataManager>.Instance().Hero);
		}
	}
}
