/*
 * One nature placed in a level: the nature table id and its local position, rotation and scale.
 */
using UnityEngine;

public class NatureData
{
    public int id;
    public Vector3 Position;
    public Quaternion Rotation;
    public Vector3 Scale;
}
