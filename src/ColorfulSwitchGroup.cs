/*
 * Opens doors when the switches of one group are triggered in index order, 0 through
 * colorfulSwitchNum - 1. _colorfulSwitchStateList holds one flag per index and is rebuilt on
 * enable and after any out-of-order hit. Play either spins the placed switches in turn, or keeps
 * spawning falling switches from modelList in waves until the sequence succeeds. Progress arrives
 * only through the EN_COLORFULSWITCH_ON broadcast that ColorfulSwitch sends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class ColorfulSwitchGroup : MonoBehaviour
{
    public int groupID;
    public List<int> DoorId;
    public int KeyId;

    [Header("自动创建参数")]
    [Space(10)]
    public bool autoCreateColorfulSwitch;
    public int colorfulSwitchNum = 1;
    public float dropY = 0.0f;
    public List<GameObject> modelList;

    public List<ColorfulSwitch> colorfulSwitchList = new List<ColorfulSwitch>();
    public Vector2 dropXRange = Vector2.zero;
    public Vector2 dropSpeedRange = Vector2.zero;
    public float lifeCycle = 1.0f;
    public Vector2 dropDelayRange = Vector2.zero;

    private float _fGroupCreateDelay;

    private List<bool> _colorfulSwitchStateList = new List<bool>();

    void OnEnable()
    {
        InitData();
        Messenger.AddListener<int, int>(OnColorfulSwitch, SystemEventType.EN_COLORFULSWITCH_ON);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<int, int>(OnColorfulSwitch, SystemEventType.EN_COLORFULSWITCH_ON);
    }

    /// <summary>
    /// Example with three switches: hits 0,1,2 open the doors. Hitting 1 before 0 resets every
    /// flag. Hits 0,2,1 leave all flags set, but the doors open only on a later hit of 2, because
    /// the full check runs only for the last index.
    /// </summary>
    void OnColorfulSwitch(int nGroupID, int nColorfulSwitchID)
    {
        if (nGroupID != groupID || nColorfulSwitchID < 0 || nColorfulSwitchID >= colorfulSwitchNum)
        {
            return;
        }

        if (nColorfulSwitchID == colorfulSwitchNum - 1)
        {
            _colorfulSwitchStateList[nColorfulSwitchID] = true;
            bool bResult = true;
            for (int i = 0; i < colorfulSwitchNum; i++)
            {
                bResult &= _colorfulSwitchStateList[i];
            }
            if (bResult)
            {
                // Every door gets the same KeyId.
                for (int i = 0; i < DoorId.Count; i++)
                {
                    Messenger.Broadcast<int, int>(SystemEventType.EN_ON_ORGAN, DoorId[i], KeyId);
                }

                if (autoCreateColorfulSwitch)
                {
                    // Stops new waves; switches already falling continue until they expire.
                    StopCoroutine("AutoCreate");
                }
            }
        }
        else if (nColorfulSwitchID == 0)
        {
            _colorfulSwitchStateList[nColorfulSwitchID] = true;
        }
        else
        {
            if (_colorfulSwitchStateList[nColorfulSwitchID - 1])
            {
                _colorfulSwitchStateList[nColorfulSwitchID] = true;
            }
            else
            {
                InitData();
            }
        }
    }

    /// <summary>
    /// A new list is built, so the flag count always matches colorfulSwitchNum at the time of the
    /// call.
    /// </summary>
    void InitData()
    {
        _colorfulSwitchStateList = new List<bool>();
        for (int i = 0; i < colorfulSwitchNum; i++)
        {
            _colorfulSwitchStateList.Add(false);
        }
    }

    IEnumerator AutoCreate()
    {
        // The coroutine ends at once when there are fewer models than switches, because switch i
        // uses modelList[i].
        if (!autoCreateColorfulSwitch || modelList.Count < colorfulSwitchNum)
        {
            yield break;
        }

        while (true)
        {
            // The first wave starts without waiting, since the field begins at zero.
            yield return new WaitForSeconds(_fGroupCreateDelay);
            _fGroupCreateDelay = 0;
            for (int i = 0; i < colorfulSwitchNum; i++)
            {
                GameObject go = NGUITools.AddChild(this.gameObject, modelList[i]);
                ColorfulSwitch cs = go.GetComponent<ColorfulSwitch>();
                if (cs == null)
                {
                    cs = go.AddComponent<ColorfulSwitch>();
                }
                float fDelay = UnityEngine.Random.Range(dropDelayRange.x, dropDelayRange.y);
                go.transform.position = new Vector3(UnityEngine.Random.Range(dropXRange.x, dropXRange.y), dropY, -400);
                go.layer = LayerMask.NameToLayer("Goods");
                cs.SetDropParam(UnityEngine.Random.Range(dropSpeedRange.x, dropSpeedRange.y), lifeCycle,
                    fDelay, groupID, i);
                // The next wave waits for the sum of this wave's drop delays; for example, delays
                // 0.2, 0.5 and 0.3 give a 1.0s pause.
                _fGroupCreateDelay += fDelay;
            }
        }
    }

    IEnumerator Show()
    {
        // Spins each placed switch once, 0.5s apart, so they show one after another in list order.
        for (int i = 0; i < colorfulSwitchList.Count; i++)
        {
            colorfulSwitchList[i].transform.DOLocalRotate(new Vector3(0, 0, 360), 0.5f, RotateMode.LocalAxisAdd);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void Play()
    {
        if (autoCreateColorfulSwitch)
        {
            StartCoroutine("AutoCreate");
        }
        else
        {
            StartCoroutine("Show");
        }
    }
}
