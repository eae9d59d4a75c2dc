/*
 * An enemy kind from the enemy table: id, prefab, type (AI_Enemy) and score.
 */

public class EnemyModel
{
    public int Id { get; private set; }
    public string PrefabName { get; private set; }
    public int Type { get; private set; }
    public int Score { get; private set; }

    public EnemyModel(EnemyStruct item)
    {
        Id = item.id;
        PrefabName = item.prefabName;
        Type = item.type;
        Score = item.score;
    }
}
