/*
 * Broadcasts EN_ON_ORGAN with KeyId for every door when every listed MoveFixDistance is at its
 * target. An empty list counts as passing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveFixDistanceCheck : MonoBehaviour {

    public List<int> DoorId;
    public int KeyId;

    public List<MoveFixDistance> MoveFixDistanceList;

    public void Play()
    {
        bool bCheckResult = true;
        foreach (var item in MoveFixDistanceList)
        {
            bCheckResult &= item.Check();
        }

        if (bCheckResult)
        {
            for (int i = 0; i < DoorId.Count; i++)
            {
                Messenger.Broadcast<int, int>(SystemEventType.EN_ON_ORGAN, DoorId[i], KeyId);
            }
        }
    }
}
