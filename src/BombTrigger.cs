/*
 * Acts as an explosion volume. Each collider that enters starts its own coroutine, which waits
 * WaitBoomTime seconds and then checks that the object still exists and is active. A
 * "Nature"-tagged object gets a boom broadcast and an "Enemy"-tagged one gets a kill broadcast,
 * credited to the hero. The coroutine then destroys this trigger's GameObject, and OnDestroy runs
 * the optional callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class BombTrigger : MonoBehaviour
{
    public float WaitBoomTime;
    public GALNELOR.Action onDestroyAction;
    public bool isContinue;
    public BombType AttackerType;
    void OnTriggerEnter2D(Collider2D collider)
    {
        StartCoroutine(MyTriggerEnter(collider.gameObject));
    }

    IEnumerator MyTriggerEnter(GameObject obj)
    {
        yield return new WaitForSeconds(WaitBoomTime);

        if (obj != null && obj.activeInHierarchy)
        {
            if (obj.CompareTag("Nature"))
            {
                NatureObject no = ISingleton<GameObjectManager>.Instance().GetNatureObject(obj);

                if (no != null)
                {
                    // With the HeroAttack bomb type, only nature objects marked destroyable or
                    // pushable are hit. With any other type, every nature object the manager
                    // resolves is hit.
                    if(AttackerType != BombType.HeroAttack || no.natureModel.IsDestroy || no.natureModel.IsPush)
                        Messenger.Broadcast<NatureObject, float, bool>(SystemEventType.EN_BOOM_NATURE, no, WaitBoomTime, isContinue);
                }
            }
            else if (obj.CompareTag("Enemy"))
            {
                Messenger.Broadcast<EnemyObject, GameObject, GALNELOR.OperationStateCode>(SystemEventType.EN_KILL_ENEMY, ISingleton<GameObjectManager>.Instance().GetEnemyObject(obj),
                    ISingleton<GameDataManager>.Instance().Hero.Obj, GALNELOR.OperationStateCode.ScNormalAttackHit);
            }
        }

        // The first coroutine to finish destroys the whole GameObject. Unity then stops the other
        // pending coroutines on this behaviour, so later entrants waiting out the same delay are
        // never reported.
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (onDestroyAction != null)
            onDestroyAction();
    }
}
