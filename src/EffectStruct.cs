/*
 * One row of the effect table as the parser fills it before EffectModel is built.
 */
using UnityEngine;

public struct EffectStruct
{
    public int id;
    public string name;
    public string prefabName;
    public int CharacterId;
    public string MountName;
    public Vector3 MountPosition;
    public float EndTime;
    public int delay;
}
