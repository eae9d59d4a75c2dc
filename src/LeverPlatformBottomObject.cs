using UnityEngine;

/// <summary>
/// 杠杆平台底部对象
/// </summary>
public class LeverPlatformBottomObject : MonoBehaviour
{
    public LeverPlatformType type;
    public LeverObject leverObject;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Hero"))
        {
            leverObject.SetMoveDirection(type, 2);
        }
        else if (collider.gameObject.layer == LayerMask.NameToLayer("NatureCan") || collider.transform.CompareTag("Box"))
        {
            leverObject.SetMoveDirection(type, 2);
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("Hero"))
        {
            leverObject.SetMoveDirection(type, 0);
        }
        else if (collider.gameObject.layer == LayerMask.NameToLayer("NatureCan") || collider.transform.CompareTag("Box"))
        {
            leverObject.SetMoveDirection(type, 0);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("NatureCan"))
        {
            leverObject.SetMoveDirection(type, 2);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("NatureCan"))
        {
            leverObject.SetMoveDirection(type, 0);
        }
    }
}
