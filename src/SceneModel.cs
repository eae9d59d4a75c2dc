/*
 * One level of the scene table (or the level of an instance): its id, the level prefab's name and
 * the enemies, goods and nature objects placed in it.
 */
using System.Collections.Generic;

public class SceneModel
{
    public int id;
    public string PrefabName = string.Empty;
    public List<EnemyData> EnemyList = new List<EnemyData>();
    public List<GoodsData> GoodsList = new List<GoodsData>();
    public List<NatureData> NatureList = new List<NatureData>();
}
