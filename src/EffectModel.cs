/*
 * An effect from the effect table: id, prefab (under Prefabs/Effect/), the mount point it is
 * attached to and the offset there, how long it lasts (EndTime,
 * seconds) and how long it waits before showing (Delay, seconds).
 */
using UnityEngine;

public class EffectModel
{
    public int Id { get; private set; }
    public string PrefabName { get; private set; }
    public string MountName { get; private set; }
    public Vector3 MountPosition { get; private set; }
    public float EndTime { get; private set; }
    public int Delay { get; private set; }

    public EffectModel(EffectStruct item)
    {
        Id = item.id;
        PrefabName = item.prefabName;
        MountName = item.MountName;
        MountPosition = item.MountPosition;
        EndTime = item.EndTime;
        Delay = item.delay;
    }
}
