/*
 * Relays 2D collision and trigger contacts with objects tagged Box, MoveBox or Hero as lever
 * collider enter and exit messages. It passes itself as the source and the other object as the
 * target. LeverPlatformObject listens for these messages to decide which stacked bodies ride a
 * platform.
 */
using UnityEngine;

public class MoveBoxObject : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Box" ||
            collision.transform.tag == "MoveBox" ||
            collision.transform.tag == "Hero")
        {
            // Any contact with one of the three tags is broadcast. Each platform then checks the
            // target against its own registry.
            Messenger.Broadcast<GameObject, GameObject>(SystemEventType.EN_LEVER_COLLIDER_ENTER, gameObject, collision.gameObject);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.transform.tag == "Box" ||
            collision.transform.tag == "MoveBox" ||
            collision.transform.tag == "Hero")
        {
            Messenger.Broadcast<GameObject, GameObject>(SystemEventType.EN_LEVER_COLLIDER_EXIT, gameObject, collision.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.transform.tag == "Box" ||
            collider.transform.tag == "MoveBox" ||
            collider.transform.tag == "Hero")
        {
            Messenger.Broadcast<GameObject, GameObject>(SystemEventType.EN_LEVER_COLLIDER_ENTER, gameObject, collider.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.transform.tag == "Box" ||
            collider.transform.tag == "MoveBox" ||
            collider.transform.tag == "Hero")
        {
            // Exits use the same tag filter, so every broadcast enter has a matching exit.
            Messenger.Broadcast<GameObject, GameObject>(SystemEventType.EN_LEVER_COLLIDER_EXIT, gameObject, collider.gameObject);
        }
    }
}
