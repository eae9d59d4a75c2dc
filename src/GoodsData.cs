/*
 * One goods placed in a level: the goods table id and its local position, rotation and scale.
 */
using UnityEngine;

public class GoodsData
{
    public int id;
    public Vector3 Position;
    public Quaternion Rotation;
    public Vector3 Scale;
}
