/*
 * Growing cloud attack: Initialize reparents the object under GoodsRoot and scales it from zero to
 * 200 and then to 150 over one second. It then enables the collider and restarts the particles.
 * OnEnable starts a timer that allows enemy hits for TriggerTime seconds after the collider comes
 * on. OnGameObjectDisable shrinks the cloud away, deactivates it and reports its collider through
 * EN_ON_PROJECTILE_DESTROY.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class FrozenOlafProjectile : MonoBehaviour
{
    private Collider2D _collider;
    public float TriggerTime = 1f;
    public ParticleSystem cloudParticle;
    public GameObject Owner{get;private set;}
    private bool IsCanTrigger = true;
    private void Awake()
    {
        _collider = GetComponent<Collider2D>();
        // Stays off until the grow tween finishes, so nothing is hit while the cloud expands.
        _collider.enabled = false;
    }
    public void Initialize(GameObject owner)
    {

        Owner = owner;
        transform.parent = ISingleton<GameControl>.Instance().GoodsRoot;
        gameObject.SetActive(true);
        transform.localScale = Vector2.zero;
        transform.DOScale(new Vector2(200, 200), 0.5f).OnComplete(() =>
        {
            transform.DOScale(new Vector3(150, 150), 0.5f).OnComplete(() =>
            {
                _collider.enabled = true;
                if (cloudParticle != null)
                {
                    cloudParticle.Stop();
                    // Stopping before Play restarts the effect from its beginning.
                    cloudParticle.Play();
                }
            });

        });
    }

    private void OnEnable()
    {
        IsCanTrigger = true;
        // Each activation reopens the hit window. With TriggerTime 1 and the one-second grow, hits
        // count from about 1 s to 2 s after Initialize activates the object.
        StartCoroutine(CloseTrigger());
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject == Owner || !IsCanTrigger) { return; }
        if(collider.gameObject.CompareTag("Enemy") && (bool)collider.gameObject)
        {
            EnemyObject enemyObject = ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject);
            // Enemy hits are reported with the hero's object as killer and the ScAttackHit code.
            Messenger.Broadcast<EnemyObject, GameObject, GALNELOR.OperationStateCode>(SystemEventType.EN_KILL_ENEMY, enemyObject, ISingleton<GameDataManager>.Instance().Hero.Obj, GALNELOR.OperationStateCode.ScAttackHit);
        }
    }
    void OnTriggerStay2D(Collider2D collider)
    {

    }
    void OnTriggerExit2D(Collider2D collider)
    {

    }
    IEnumerator CloseTrigger()
    {
        yield return new WaitUntil(() => _collider.enabled);
        yield return new WaitForSeconds(TriggerTime);
        IsCanTrigger = false;
    }

    public void OnGameObjectDisable()
    {
        StopAllCoroutines();
        transform.DOScale(new Vector2(0, 0), 0.4f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            if(cloudParticle!=null)
            {
 
                cloudParticle.Stop();
            }

            transform.localScale = Vector2.zero;
        });
        // Sent at once, before the 0.4 s shrink ends and the object is deactivated.
        Messenger.Broadcast<Collider2D>(SystemEventType.EN_ON_PROJECTILE_DESTROY,_collider);
    }
}
