/*
 * Converts the world-space waypoints of the DOTween path into positions relative to the path's
 * parent and stores them in vecPos; Inverse does this only outside play mode.
 */
using UnityEngine;
using System;

/// <summary>
/// 点位正负转换脚本
/// </summary>
public class InversePosition : MonoBehaviour
{
    public DG.Tweening.DOTweenPath path;
    public Vector3[] vecPos;

    public void init()
    {
    }

    public void Inverse()
    {
        if (!Application.isPlaying)
        {
            if (vecPos.Length != path.wps.Count)
            {
                vecPos = new Vector3[path.wps.Count];
            }

            for (int i = 0; i < vecPos.Length; i++)
            {
                Vector3 tempPos = path.transform.parent.InverseTransformPoint(path.wps[i]);
                vecPos[i] = tempPos;
            }
        }
    }
}
