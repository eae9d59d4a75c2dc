/*
 * A goods kind from the goods table: id, name, prefab, type (AI_Goods), score, the destroy, pick-up
 * and push flags and a description.
 */
public class GoodsModel
{
    public int Id { get; private set; }
    public string Name { get; private set; }
    public string PrefabName { get; private set; }
    public int Type { get; private set; }
    public int Score { get; private set; }
    public bool IsDestroy { get; private set; }
    public bool IsPickup { get; private set; }
    public bool IsPush { get; private set; }
    public string Describe { get; private set; }

    public GoodsModel(GoodsStruct item)
    {
        Id = item.id;
        Name = item.name;
        PrefabName = item.prefabName;
        Type = item.type;
        Score = item.score;
        IsDestroy = item.isDestroy;
        IsPickup = item.isPickup;
        IsPush = item.isPush;
        Describe = item.describe;
    }
}
