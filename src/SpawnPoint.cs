/*
 * A checkpoint in the level prefab. LevelManager sorts the points by ID, places the hero at the
 * current one (SpawnPlayer), tells the points when the hero reaches or leaves them and hands each
 * respawn listener (IPlayerRespawnListener) to the point on its left. SpawnPlayer stops the hero,
 * puts it on this point (keeping its depth) and resets its state; the point's listeners are
 * switched back on, as the part of the level they belong to starts again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public int ID;                                  // 排序
    public bool IsActive { get; set; }              // 英雄已到达过

    protected List<IPlayerRespawnListener> _listeners = new List<IPlayerRespawnListener>();

    public void SpawnPlayer(CharacterBehavior player)
    {
        player.CloseForce();
        player.transform.position = new Vector3(transform.position.x, transform.position.y, player.transform.position.z);
        player.Reset();

        for (int i = 0; i < _listeners.Count; i++)
        {
            MonoBehaviour mb = _listeners[i] as MonoBehaviour;
            if (mb != null)
            {
                mb.gameObject.SetActive(true);
            }
        }
    }

    public void AssignObjectToSpawnPoint(IPlayerRespawnListener listener)
    {
        _listeners.Add(listener);
    }

    public void PlayerHitSpawnPoint()
    {
        IsActive = true;
    }

    /// <summary>
    /// 英雄前往下一个存档点；本点保持已到达，走回来不会再次成为当前点
    /// </summary>
    public void PlayerLeftSpawnPoint()
    {
        IsActive = true;
    }
}
