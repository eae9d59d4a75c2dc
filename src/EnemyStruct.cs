/*
 * One row of the enemy table as the parser fills it, field by field, before EnemyModel is built.
 */
using System.Collections.Generic;
using GALNELOR;

public struct EnemyStruct
{
    public int id;
    public string name;
    public string prefabName;
    public int type;
    public int damage;
    public int blood;
    public int speed;
    public int score;
    public string describe;
    public Dictionary<OperationStateCode, int> effectFXs;
}
