/*
 * Tracks the level's spawn points as checkpoints and returns the hero to the current one on
 * respawn or after death. Start sorts the spawn points by ID, hands each respawn listener to a
 * spawn point, places the hero and snaps the camera to it. Update then switches the current
 * checkpoint when the hero comes within 200 units of another point. KillPlayer and RespawnPlayer
 * both rely on _currentSpawnPointIndex, which is -1 only when the level has no spawn points.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


//关卡管理
public class LevelManager : MonoBehaviour
{
    public SpawnPoint DebugSpawn;
    protected CharacterBehavior _player;

    protected List<SpawnPoint> _SpawnPoints;
    protected int _currentSpawnPointIndex = 0;
    protected DateTime _started;
    protected int _savedPoints;

    protected CameraController _cameraController;

    private void Start()
    {
        Instance = this;
        _SpawnPoints = UnityEngine.Object.FindObjectsOfType<SpawnPoint>().OrderBy(t => t.ID).ToList();
        _currentSpawnPointIndex = _SpawnPoints.Count > 0 ? 0 : -1;
        _started = DateTime.UtcNow;

        _player = ISingleton<GameDataManager>.Instance().Hero.Player;

        var respawns = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<IPlayerRespawnListener>();
        foreach (var r in respawns)
        {
            // Scans from the last point in ID order downward and assigns the listener to the first
            // point whose x is not greater than its own. Example: with points at x 0, 50 and 120,
            // a listener at x 80 goes to the point at 50. A listener left of every point is
            // assigned to none.
            for (var i = _SpawnPoints.Count - 1; i >= 0; i--)
            {
                float fDis = ((MonoBehaviour)r).transform.position.x - _SpawnPoints[i].transform.position.x;
                if (fDis >= 0)
                {
                    _SpawnPoints[i].AssignObjectToSpawnPoint(r);
                    break;
                }
            }

        }

        if (_currentSpawnPointIndex != -1)
        {
            _SpawnPoints[_currentSpawnPointIndex].SpawnPlayer(_player);
            _SpawnPoints[_currentSpawnPointIndex].IsActive = true;
        }

        _player.gameObject.SetActive(true);

        _cameraController = ISingleton<GameDataManager>.Instance().CameraControl;
        _cameraController.transform.position = new Vector3(_player.transform.position.x, _player.transform.position.y, _cameraController.transform.position.z);


    }

    public static LevelManager Instance { get; private set; }

    private void Update()
    {
        _player = ISingleton<GameDataManager>.Instance().Hero.Player;
        // Returns when the hero is missing or dead, so checkpoints never change while the hero is
        // dead.
        if (_player != null && _player.BehaviorState.IsDead || _player == null)
            return;

        Vector2 distance = Vector2.zero;
        for (int i = 0; i < _SpawnPoints.Count; i++)
        {
            // Only points that are neither active nor current are candidates. The first one within
            // 200 units wins and ends the loop. With no spawn points the loop never runs, so the
            // -1 index is not used here.
            if (_SpawnPoints[i].IsActive || _currentSpawnPointIndex == i)
                continue;

            // The Vector3 difference is converted to a Vector2, so depth is ignored in the
            // distance.
            distance = _SpawnPoints[i].transform.position - _player.transform.position; 
            if (Mathf.Sqrt(distance.sqrMagnitude) > 200f)
                continue;

            CameraLockedEvent(_SpawnPoints[i].transform.position);
            _SpawnPoints[_currentSpawnPointIndex].PlayerLeftSpawnPoint();
            _SpawnPoints[i].PlayerHitSpawnPoint();
            _started = DateTime.UtcNow;

            _currentSpawnPointIndex = i;
            return;
        }
    }

    public void KillPlayer()
    {
        StartCoroutine(KillPlayerCo());
    }
    //玩家复活
    public void RespawnPlayer()
    {
        if (_currentSpawnPointIndex != -1)
        {
            // The hero's Controller is turned off while SpawnPlayer places the hero, then turned
            // back on right after.
            ISingleton<GameDataManager>.Instance().Hero.Controller.enabled = false;
            _SpawnPoints[_currentSpawnPointIndex].SpawnPlayer(_player);
            ISingleton<GameDataManager>.Instance().Hero.Controller.enabled = true;
        }

    }

    protected IEnumerator KillPlayerCo()
    {
        _player.Kill();
        // The camera stops following for the 2-second wait and follows again before the hero is
        // respawned at the current point.
        _cameraController.FollowsPlayer = false;

        yield return new WaitForSeconds(2f);

        _cameraController.FollowsPlayer = true;

        if (_currentSpawnPointIndex != -1)
        {
            _SpawnPoints[_currentSpawnPointIndex].SpawnPlayer(_player);
        }

        _started = DateTime.UtcNow;

    }

    public SpawnPoint GetLatestSpawn(Vector2 position)
    {
        // The position argument is not used. The current point is returned when its index is below
        // Count, otherwise the first one.
        if (_currentSpawnPointIndex < _SpawnPoints.Count)
            return _SpawnPoints[_currentSpawnPointIndex];

        return _SpawnPoints[0];
    }

    public void CameraLockedEvent(Vector2 pos)
    {
        Messenger.Broadcast<Vector2>(SystemEventType.EN_ON_BOSS_LOCK, pos);
    }
}
