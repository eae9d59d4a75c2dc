/*
 * Spawns waves of EachGroupHitBalloonNum balloons at random positions, speeds and delays, using a
 * random model from ModelList each time. It counts hits broadcast for its group ID. Once the hits
 * reach WinRate of a wave's size, spawning stops and EN_HIT_BALLOON_WIN is broadcast. Play starts
 * the spawn loop, and the listener is active only while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HitBalloonGroup : MonoBehaviour
{
    public int EachGroupHitBalloonNum = 1;
    public int HitBalloonGroupID;
    public float WinRate = 0.8f;
    public Vector2 StartPosXRange = Vector2.zero;
    public float StartPosY;
    public Vector2 Speed = Vector2.zero;
    public float LifeCycle = 1.0f;
    public float BalloonGroupDelay = 0.0f;
    public Vector2 BalloonDelay = Vector2.zero;

    public List<GameObject> ModelList = new List<GameObject>();

    private int _nCount;

    void OnEnable()
    {
        Messenger.AddListener<int, int>(OnHitBalloon, SystemEventType.EN_HIT_BALLOON);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<int, int>(OnHitBalloon, SystemEventType.EN_HIT_BALLOON);
    }

    public void Play()
    {
        StartCoroutine("CreateBalloon");
    }

    IEnumerator CreateBalloon()
    {
        while (true)
        {
            // The hit count restarts with each wave, but balloons left over from the previous wave
            // still count toward the new one.
            _nCount = 0;
            for (int i = 0; i < EachGroupHitBalloonNum; i++)
            {
                float fDelay = UnityEngine.Random.Range(BalloonDelay.x, BalloonDelay.y);
                // Each balloon waits its own random delay, so a wave takes the sum of these delays
                // plus BalloonGroupDelay.
                yield return new WaitForSeconds(fDelay);

                GameObject go = UtilityFunction.AddChild(this.gameObject, GetModel());
                if (go != null)
                {
                    float PosX = UnityEngine.Random.Range(StartPosXRange.x, StartPosXRange.y);
                    go.layer = LayerMask.NameToLayer("Goods");
                    go.transform.position = new Vector3(PosX, StartPosY, -400);
                    HitBalloon hb = go.GetComponent<HitBalloon>();
                    if (hb == null)
                    {
                        hb = go.AddComponent<HitBalloon>();
                    }
                    float fSpeed = UnityEngine.Random.Range(Speed.x, Speed.y);
                    // The balloon ID is its index in the wave, and LifeCycle is the same for every
                    // balloon.
                    hb.SetData(i, HitBalloonGroupID, fSpeed, LifeCycle);
                }
            }
            yield return new WaitForSeconds(BalloonGroupDelay);
        }
    }

    GameObject GetModel()
    {
        // Random.Range with int arguments excludes the maximum, so the index is 0 to Count - 1; an
        // empty list throws.
        int nCount = ModelList.Count;
        int nNum = UnityEngine.Random.Range(0, nCount);
        return ModelList[nNum];
    }

    void OnHitBalloon(int nBalloonID, int nBalloonGroupID)
    {
        if (nBalloonGroupID != HitBalloonGroupID)
        {
            return;
        }
        _nCount++;
        // Example: with 5 balloons per wave and a WinRate of 0.8, the fourth hit gives 4/5 = 0.8
        // and wins.
        if (_nCount / (float)EachGroupHitBalloonNum >= WinRate)
        {
            StopCoroutine("CreateBalloon");
            Messenger.Broadcast<int>(SystemEventType.EN_HIT_BALLOON_WIN, HitBalloonGroupID);
        }
    }
}
