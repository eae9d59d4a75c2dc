/*
 * The JSON layout column of the scene and instance tables, as LitJson maps it: the enemies, goods
 * and nature objects of a level. A list missing from the JSON stays empty.
 */
using System.Collections.Generic;

public class MapJson
{
    public List<LevelItem> EnemyItemList = new List<LevelItem>();
    public List<LevelItem> GoodsItemList = new List<LevelItem>();
    public List<LevelItem> NatureItemList = new List<LevelItem>();
}
