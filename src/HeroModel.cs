/*
 * A hero from the hero table: id (1001 and up) and prefab (under Prefabs/Hero/).
 */

public class HeroModel
{
    public int Id { get; private set; }
    public string PrefabName { get; private set; }

    public HeroModel(HeroStruct item)
    {
        Id = item.id;
        PrefabName = item.prefabName;
    }
}
