/*
 * One row of the goods table as the parser fills it, field by field, before GoodsModel is built.
 */
public struct GoodsStruct
{
    public int id;
    public string name;
    public string prefabName;
    public int type;
    public int score;
    public bool isDestroy;
    public bool isPickup;
    public bool isPush;
    public string describe;
}
