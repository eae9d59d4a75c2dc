/*
 * An enemy kind from the enemy table: id, name, prefab, type (AI_Enemy), damage, blood, speed,
 * score, description and the effect ids played on each operation state.
 */
using System.Collections.Generic;
using GALNELOR;

public class EnemyModel
{
    public int Id { get; private set; }
    public string Name { get; private set; }
    public string PrefabName { get; private set; }
    public int Type { get; private set; }
    public int Damage { get; private set; }
    public int Blood { get; private set; }
    public int Speed { get; private set; }
    public int Score { get; private set; }
    public string Describe { get; private set; }
    public Dictionary<OperationStateCode, int> EffectFXs { get; private set; }

    public EnemyModel(EnemyStruct item)
    {
        Id = item.id;
        Name = item.name;
        PrefabName = item.prefabName;
        Type = item.type;
        Damage = item.damage;
        Blood = item.blood;
        Speed = item.speed;
        Score = item.score;
        Describe = item.describe;
        EffectFXs = item.effectFXs;
    }
}
