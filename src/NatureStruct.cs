/*
 * One row of the nature table as the parser fills it, field by field, before NatureModel is built.
 */
public struct NatureStruct
{
    public int id;
    public string name;
    public string prefabName;
    public int type;
    public bool isDestroy;
    public bool isPickup;
    public bool isPush;
    public int effectID;
    public string describe;
    public int arg1;
    public int arg2;
    public int arg3;
}
