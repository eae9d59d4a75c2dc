/*
 * A goods kind from the goods table: id, prefab, type (AI_Goods) and score.
 */
public class GoodsModel
{
    public int Id { get; private set; }
    public string PrefabName { get; private set; }
    public int Type { get; private set; }
    public int Score { get; private set; }

    public GoodsModel(GoodsStruct item)
    {
        Id = item.id;
        PrefabName = item.prefabName;
        Type = item.type;
        Score = item.score;
    }
}
