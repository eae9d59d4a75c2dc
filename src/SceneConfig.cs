/*
 * Loads the scene table, a tab-separated text with one header line, where each row gives a scene
 * id, a prefab name and a JSON layout. The layout is mapped onto MapJson, and its enemy, goods and
 * nature placements are converted into EnemyData, GoodsData and NatureData entries. Each entry
 * carries a Unity position, rotation and scale, and all of a row's entries go into one SceneModel
 * per id. LoadResource hands LoadResourceConfig to the downloader, which fills SceneTable_ and
 * then broadcasts EN_CONFIG_COMPLETE with this instance. Lookups return a model or its prefab
 * name, and GetLevelMaxNum counts level prefabs once and caches the count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using Games.LevelModule;

using UnityEngine;

/// <summary>
/// 场景配置类
/// </summary>

public class SceneConfig : ISingleton<SceneConfig>
{
    /// <summary>
    /// Keyed by scene id; GetSecneLevelTable returns this same dictionary.
    /// </summary>
    private Dictionary<int, SceneModel> SceneTable_;

    public    string strAssetPath_ = "SceneConfig";
    /// <summary>
    /// A negative value means the levels have not been counted yet; GetLevelMaxNum replaces it on
    /// its first call.
    /// </summary>
    private   int _nMaxLevel = -1;

    public SceneConfig()
    {
        SceneTable_ = new Dictionary<int, SceneModel>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", strAssetPath_, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.EN_SUCESS)
        {
            // A missing asset or failed download is logged, and the table is left unchanged with
            // no broadcast.
            Logger.e("没有找到文件" + strAssetPath_);
            return;
        }

        SceneTable_.Clear();
        TextAsset ta = asset as TextAsset;
        MemoryStream stream = new MemoryStream(ta.bytes);
        StreamReader reader = new StreamReader(stream, Encoding.UTF8);

        reader.ReadLine();

        while (!reader.EndOfStream)
        {
            string line = reader.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int index = 0;
            // Tab separation lets the JSON column keep its commas.
            string[] row = line.Split('\t');


            SceneModel model = new SceneModel();
            model.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            model.PrefabName = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            // The third column is mapped onto MapJson, and its three placement lists are copied
            // out below.
            MapJson map = LitJson.JsonMapper.ToObject<MapJson>(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            model.EnemyList = new List<EnemyData>();
            model.GoodsList = new List<GoodsData>();
            model.NatureList = new List<NatureData>();
            for (int i = 0; i < map.EnemyItemList.Count; i++)
            {
                var item = map.EnemyItemList[i];
                EnemyData enemyData = new EnemyData();
                enemyData.id = item.id;
                enemyData.Position = new Vector3(item.px, item.py, item.pz);
                // The four stored components go straight into the Quaternion constructor in x, y,
                // z, w order and are not normalized.
                enemyData.Rotation = new Quaternion(item.r_x, item.r_y, item.r_z, item.r_w);
                enemyData.Scale = new Vector3(item.s_x, item.s_y, item.s_z);
                model.EnemyList.Add(enemyData);
            }
            // Each source list is emptied after copying, because only the converted entries on the
            // model are kept.
            map.EnemyItemList.Clear();
            for (int i = 0; i < map.GoodsItemList.Count; i++)
            {
                var item = map.GoodsItemList[i];
                GoodsData goodsData = new GoodsData();
                goodsData.id = item.id;
                goodsData.Position = new Vector3(item.px, item.py, item.pz);
                goodsData.Rotation = new Quaternion(item.r_x, item.r_y, item.r_z, item.r_w);
                goodsData.Scale = new Vector3(item.s_x, item.s_y, item.s_z);
                model.GoodsList.Add(goodsData);
            }
            map.GoodsItemList.Clear();
            for (int i = 0; i < map.NatureItemList.Count; i++)
            {
                var item = map.NatureItemList[i];
                NatureData natureData = new NatureData();
                natureData.id = item.id;
                natureData.Position = new Vector3(item.px, item.py, item.pz);
                natureData.Rotation = new Quaternion(item.r_x, item.r_y, item.r_z, item.r_w);
                natureData.Scale = new Vector3(item.s_x, item.s_y, item.s_z);
                model.NatureList.Add(natureData);
            }
            map.NatureItemList.Clear();
            
            // A repeated scene id makes Add throw, which stops the load before the broadcast.
            SceneTable_.Add(model.id, model);
        }

        Messenger.Broadcast(SystemEventType.EN_CONFIG_COMPLETE,this);
    }

    /// <summary>
    /// 加载场景配置表
    /// </summary>
    private void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.EN_SUCESS)
        {
            Logger.e("没有找到文件" + strAssetPath_);
            return;
        }

        SceneTable_.Clear();
        TextAsset ta = (TextAsset)asset.LoadAsset(strAssetPath_, typeof(TextAsset));
        MemoryStream stream = new MemoryStream(ta.bytes);
        StreamReader reader = new StreamReader(stream, Encoding.UTF8);

        reader.ReadLine();

        while (!reader.EndOfStream)
        {
            string line = reader.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int index = 0;
            string[] row = line.Split('\t');
            

            SceneModel model = new SceneModel();
            model.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            model.PrefabName = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            MapJson map = LitJson.JsonMapper.ToObject<MapJson>(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            model.EnemyList = new List<EnemyData>();
            model.GoodsList = new List<GoodsData>();
            model.NatureList = new List<NatureData>();
            for (int i = 0; i < map.EnemyItemList.Count; i++)
            {
                var item = map.EnemyItemList[i];
                EnemyData enemyData = new EnemyData();
                enemyData.id = item.id;
                enemyData.Position = new Vector3(item.px, item.py, item.pz);
                enemyData.Rotation = new Quaternion(item.r_x, item.r_y, item.r_z, item.r_w);
                enemyData.Scale = new Vector3(item.s_x, item.s_y, item.s_z);
                model.EnemyList.Add(enemyData);
            }
            map.EnemyItemList.Clear();
            for (int i = 0; i < map.GoodsItemList.Count; i++)
            {
                var item = map.GoodsItemList[i];
                GoodsData goodsData = new GoodsData();
                goodsData.id = item.id;
                goodsData.Position = new Vector3(item.px, item.py, item.pz);
                goodsData.Rotation = new Quaternion(item.r_x, item.r_y, item.r_z, item.r_w);
                goodsData.Scale = new Vector3(item.s_x, item.s_y, item.s_z);
                model.GoodsList.Add(goodsData);
            }
            map.GoodsItemList.Clear();
            for (int i = 0; i < map.NatureItemList.Count; i++)
            {
                var item = map.NatureItemList[i];
                NatureData natureData = new NatureData();
                natureData.id = item.id;
                natureData.Position = new Vector3(item.px, item.py, item.pz);
                natureData.Rotation = new Quaternion(item.r_x, item.r_y, item.r_z, item.r_w);
                natureData.Scale = new Vector3(item.s_x, item.s_y, item.s_z);
                model.NatureList.Add(natureData);
            }
            map.NatureItemList.Clear();

            SceneTable_.Add(model.id, model);
        }

        // The bundle and its loaded objects are freed only after every row has been converted.
        asset.Unload(true);
        Messenger.Broadcast(SystemEventType.EN_CONFIG_COMPLETE,this);
    }

    /// <summary>
    /// itemId is the scene id; an unknown id is logged and gives null.
    /// </summary>
    public SceneModel GetSceneByItemID(int itemId)
    {
        if (SceneTable_ == null)
        { 
            return null;
        }
        if (SceneTable_.ContainsKey(itemId))
        {
            return SceneTable_[itemId];
        }

        Logger.e("the Scene " + itemId + " is error!");

        return null;
    }

    public Dictionary<int, SceneModel> GetSecneLevelTable()
    { 
        // Returns the live dictionary rather than a copy.
        return SceneTable_;
    }

    /// <summary>
    /// Counts scenes whose prefab name contains Level, using a case-sensitive substring test.
    /// Example: prefabs Level1, Level2 and MainMenu give 2. The count is taken on the first call
    /// and kept, so call this only after the table has loaded.
    /// </summary>
    public int GetLevelMaxNum()
    {
        if (_nMaxLevel < 0)
        {
            int nCount = 0;
            foreach (KeyValuePair<int, SceneModel> one in SceneTable_)
            {
                SceneModel value = one.Value;
                if (value.PrefabName.Contains("Level"))
                {
                    ++nCount;
                }
            }
            _nMaxLevel = nCount;
        }
        return _nMaxLevel;
    }

    /// <summary>
    /// Returns the prefab name for the scene id, or null after logging when the id is unknown.
    /// </summary>
    public string GetLevelName(int nLevelID)
    {
        if (SceneTable_ == null)
        {
            return null;
        }
        if (SceneTable_.ContainsKey(nLevelID))
        {
            return SceneTable_[nLevelID].PrefabName;
        }

        Logger.e("the Scene " + nLevelID + " is error!");

        return null;

    }

}
