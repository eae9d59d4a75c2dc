/*
 * Spawns one randomly chosen bullet prefab for a mage skill and destroys the copy after
 * TimeToLive. Each SusliksMageBullet inside the copy is initialized with the owner and hidden,
 * then shown again after its own startTime through GameTimerScheduler.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;
using DG.Tweening;
using DG.Tweening.Core;
using LitJson;
using GALNELOR;

public class SusliksMageBulletManage : MonoBehaviour
{
    public GameObject[] bullets;
    public float TimeToLive;

    public SusliksMageBulletManage()
    {

    }

    public GameObject Launch(SusliksMageSkill owner)
    {
        if (bullets != null)
        {
            // The int overload of Range excludes the upper bound, so any slot from 0 to Length - 1
            // can be picked. A null array or a null slot makes Launch return null.
            int index = UnityEngine.Random.Range(0, bullets.Length);
            if (bullets[index] != null)
            {
                GameObject newBullet = (GameObject)UnityEngine.Object.Instantiate(bullets[index], bullets[index].transform.position, bullets[index].transform.rotation);
                GameTimerScheduler<GameTimerScheduler>.Start(TimeToLive, () =>
                {
					UnityEngine.Object.Destroy(newBullet);
				});
                // The true argument also returns inactive children, so bullets that are disabled
                // in the prefab are still initialized and scheduled.
                SusliksMageBullet[] susliksMageBullets = newBullet.GetComponentsInChildren<SusliksMageBullet>(true);
                if (susliksMageBullets != null)
                {
                    for (int i = 0; i < susliksMageBullets.Length; i++)
                    {
                        SusliksMageBullet item = susliksMageBullets[i];
                        item.Initialize(owner);
                        item.gameObject.SetActive(false);
                        GameTimerScheduler<GameTimerScheduler>.Start(item.startTime, () =>
                        {
                            // The null check covers the copy having been destroyed by the
                            // TimeToLive timer before startTime elapses.
                            if (item != null) item.gameObject.SetActive(true);
                        });
                    }
                }
                return newBullet;
            }
        }
        return null;
    }

    void OnDestroy()
    {
        MonoSingleton<GameTimerScheduler>.SafeRelease();
    }
}
