/*
 * Moves a balloon upward until its lifetime runs out. When something tagged "Buttle" touches it,
 * it broadcasts its ID and group, then shrinks and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class HitBalloon : MonoBehaviour
{
    public int BalloonID;
    public int BalloonGroupID;
    public float Speed;

    private bool _bAutoDestory = false;
    public float LifeCycle = 1.0f;

    /// <summary>
    /// Awake runs before SetData when the component is added, so the flag depends on the prefab's
    /// LifeCycle. If that is zero or less, the balloon neither rises nor expires.
    /// </summary>
    void Awake()
    {
        if (LifeCycle > 0)
        {
            _bAutoDestory = true;
        }
    }

    void Update()
    {
        if (_bAutoDestory)
        {
            LifeCycle -= Time.deltaTime;
            if (LifeCycle < 0)
            {
                Destroy(this.gameObject);
            }
            // Speed is in units per second, because it is scaled by deltaTime.
            transform.localPosition += Speed * Time.deltaTime * Vector3.up;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Buttle")
        {
            Messenger.Broadcast<int, int>(SystemEventType.EN_HIT_BALLOON, BalloonID, BalloonGroupID);
            Hit();
        }
    }

    public void SetData(int nBalloonID, int nBalloonGroupID, float fSpeed, float fLifeCycle)
    {
        BalloonID = nBalloonID;
        BalloonGroupID = nBalloonGroupID;
        Speed = fSpeed;
        LifeCycle = fLifeCycle;
    }

    void Hit()
    {
        // Disabling the collider keeps a second bullet from counting the same balloon twice while
        // it shrinks.
        _bAutoDestory = false;

        Collider2D collider2D = this.transform.GetComponent<Collider2D>();
        if (collider2D != null)
        {
            collider2D.enabled = false;
        }
        this.transform.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(()=> {
            Destroy(this.gameObject);
        });
    }
}
