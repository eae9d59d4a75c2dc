/*
 * Trigger zone that broadcasts a kill for the HeroObject of any Hero-tagged collider entering it;
 * other colliders are ignored.
 */
using UnityEngine;

public class WitchFountain : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject != null)
        {
            if (collider.gameObject.tag == "Hero")
            {
                Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
            }
        }

    }
}
