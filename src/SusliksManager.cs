/*
 * Keeps every registered burrowing enemy sorted by ascending Model.Id, along with their initial
 * positions, which serve as holes. Born places and activates all of them. RemoveObject advances
 * index on each death; when the dying object finishes, it activates the next one in id order.
 * After the last death it broadcasts the boss death events and adds that object's score. Reset and
 * Release return index to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using GALNELOR;

public class SusliksManager : MonoSingleton<SusliksManager>
{   
    private readonly List<SusliksObject> objects = new List<SusliksObject>();
    /// <summary>
    /// This list is filled in registration order and is not sorted, so an index here does not match
    /// the same index in objects.
    /// </summary>
    public readonly List<Vector2> holePositions = new List<Vector2>();
    private int index;

    public void AddObject(SusliksObject obj)
    {
        objects.Add(obj);
        holePositions.Add(obj.initPosition);
        objects.Sort((SusliksObject k, SusliksObject v) => {
            if (k.Model.Id < v.Model.Id)
            {
                return -1;
            }

            if (k.Model.Id == v.Model.Id)
            {
                return 0;
            }

            return 1;
        });
    }

    public void RemoveObject(SusliksObject obj)
    {
        index++;
        // Example with three objects: removals broadcast 2, 1, then 0 remaining. After the first
        // two deaths, objects[1] and then objects[2] are activated. After the third death, the
        // Dead, release and death events fire.
        Messenger.Broadcast<EnemyBossTrigger, int>(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Hit, objects.Count - index);
        obj.susliksSkill.SelfActive = false;
        obj.susliksSkill.ClearSkillEffect();
        obj.Dead(() => {
            if (objects.Count > index)
            {
                objects[index].Obj.SetActive(true);
                objects[index].susliksSkill.SelfActive = true;
            }
            else
            {
                Messenger.Broadcast<EnemyBossTrigger, int>(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Dead, objects.Count - index);
                ISingleton<GameDataManager>.Instance().AddScore(obj.Model.Score);
                Messenger.Broadcast(SystemEventType.EN_ON_BOSS_RELEASE);
                Messenger.Broadcast(SystemEventType.EN_ON_BOSS_DEATH);
            }
        });
    }
    public void Born()
    {
        Messenger.Broadcast<EnemyBossTrigger, int>(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Born, objects.Count - index);
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].Obj.transform.localPosition = objects[i].initPosition;
            objects[i].Obj.SetActive(true);
            objects[i].susliksSkill.Born();
        }
    }
    public void Reset()
    {
        index = 0;
    }
    public void Clear()
    {
        // Clear leaves index unchanged, so Reset must be called separately.
        objects.Clear();
        holePositions.Clear();
    }
    public override void Release()
    {
        Reset();
        base.Release();
    }
}
