/*
 * Receives the 2D trigger messages that AIBehaviour forwards from the object's collider.
 */
using UnityEngine;

public interface TriggerEnter2DInterface
{
    void TriggerEnter2D(Collider2D collider);
    void TriggerStay2D(Collider2D collider);
    void TriggerExit2D(Collider2D collider);
}
