/*
 * One enemy placed in a level: the enemy table id and its local position, rotation and scale.
 */
using UnityEngine;

public class EnemyData
{
    public int id;
    public Vector3 Position;
    public Quaternion Rotation;
    public Vector3 Scale;
}
