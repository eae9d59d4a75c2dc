/*
 * Counts the hero, boxes and NatureCan-layer objects touching one side's bottom platform, and
 * tells the lever that side is blocked. Every entry sets direction 2 for its side, which
 * LeverObject mirrors as 1 on the other side. Direction 0 is set only when the count falls back to
 * zero.
 */
using UnityEngine;

/// <summary>
/// 杠杆平台底部对象
/// </summary>
public class LeverPlatformBottomObject : MonoBehaviour
{
    public LeverPlatformType type;
    public LeverObject leverObject;
    /// <summary>
    /// Example: the hero and a box enter, giving a count of 2. The hero leaves, giving 1, and the
    /// direction stays 2. The box leaves, giving 0, and both sides go to 0.
    /// </summary>
    private int blockingCount;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Hero"))
        {
            blockingCount++;
            leverObject.SetMoveDirection(type, 2);
        }
        else if (collider.gameObject.layer == LayerMask.NameToLayer("NatureCan") || collider.transform.CompareTag("Box"))
        {
            blockingCount++;
            leverObject.SetMoveDirection(type, 2);
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("Hero"))
        {
            // Clamped so that extra exits cannot push the count below zero.
            blockingCount = Mathf.Max(0, blockingCount - 1);
            if (blockingCount == 0)
                leverObject.SetMoveDirection(type, 0);
        }
        else if (collider.gameObject.layer == LayerMask.NameToLayer("NatureCan") || collider.transform.CompareTag("Box"))
        {
            blockingCount = Mathf.Max(0, blockingCount - 1);
            if (blockingCount == 0)
                leverObject.SetMoveDirection(type, 0);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // NatureCan objects are also counted through solid collisions.
        if (collision.gameObject.layer == LayerMask.NameToLayer("NatureCan"))
        {
            blockingCount++;
            leverObject.SetMoveDirection(type, 2);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("NatureCan"))
        {
            blockingCount = Mathf.Max(0, blockingCount - 1);
            if (blockingCount == 0)
                leverObject.SetMoveDirection(type, 0);
        }
    }
}
