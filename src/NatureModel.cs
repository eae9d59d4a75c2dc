/*
 * A nature-object kind from the nature table: id, prefab, type (AI_Nature), the destroy, pick-up
 * and push flags, an effect id and three kind-specific numbers (Arg1 is a delay in tenths of a
 * second for bombs and falling platforms).
 */
public class NatureModel
{
    public int Id { get; private set; }
    public string PrefabName { get; private set; }
    public int Type { get; private set; }
    public bool IsDestroy { get; private set; }
    public bool IsPickup { get; private set; }
    public bool IsPush { get; private set; }
    public int EffectID { get; private set; }
    public int Arg1 { get; private set; }
    public int Arg2 { get; private set; }
    public int Arg3 { get; private set; }

    public NatureModel(NatureStruct item)
    {
        Id = item.id;
        PrefabName = item.prefabName;
        Type = item.type;
        IsDestroy = item.isDestroy;
        IsPickup = item.isPickup;
        IsPush = item.isPush;
        EffectID = item.effectID;
        Arg1 = item.arg1;
        Arg2 = item.arg2;
        Arg3 = item.arg3;
    }
}
