/*
 * Builds level instances from a tab-separated table. Each row carries a scene ID, prefab name,
 * instance type, parameter and detail strings, and a JSON column listing enemy, goods and scenery
 * placements. LoadResource requests the asset and LoadResourceConfig parses it, while LoadConfig
 * parses the same format from an AssetBundle. Each JSON placement becomes EnemyData, GoodsData or
 * NatureData with position, rotation and scale. These are collected into a SceneModel, which is
 * wrapped with the row's other columns in an InstanceConfig stored by scene ID.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One row of the instance table: the built scene plus the type and two free-text columns. The
/// strings start empty rather than null.
/// </summary>
public class InstanceConfig
{
    public SceneModel sceneModel;
    public InstanceType eType;
    public string strParam = string.Empty;
    public string strDetail = string.Empty;
}

public class InstanceConfigMgr : ISingleton<InstanceConfigMgr>
{
    Dictionary<int, InstanceConfig> _table;
    /// <summary>
    /// Unlike the hero tables, this name is not localized, so every language reads the same asset.
    /// </summary>
    public String _strAssetPath = "InstanceConfig";
    public InstanceConfigMgr()
	{
		_table = new Dictionary<int, InstanceConfig>();
	}

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // A failed download leaves the table unchanged and sends no broadcast.
        if (asset == null || reuslt != DownLoadResult.EN_DOWNLOAD_SUCCESS)
            return;
        _table.Clear();
        TextAsset text = asset as TextAsset;
        MemoryStream sm = new MemoryStream(text.bytes);
        StreamReader sr = new StreamReader(sm, System.Text.Encoding.UTF8);
        // Only one header line is skipped here, unlike the two in the comma-separated tables.
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int i = 0;
            // Tabs separate the columns so the sixth column can hold JSON, whose own commas would
            // break it apart under a comma split.
            string[] strs = line.Split(new char[] { '\t' });
            InstanceConfig config = new InstanceConfig();
            SceneModel model = new SceneModel();
            // The scene ID read here is also the table key, so GetInstanceByItemID and
            // GetInstanceNameByID look instances up by it.
            model.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            model.PrefabName = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            // The instance type is cast from its integer code without a range check.
            config.eType = (InstanceType)int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.strParam = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            config.strDetail = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            // LitJson fills a MapJson from the JSON text. Each of its three lists holds LevelItem
            // entries with an id and separate position, rotation and scale components.
            MapJson instanceItem = JsonMapper.ToObject<MapJson>(UtilityFunction.StringIsNullOrEmpty(strs[i++]));

            model.EnemyList = new List<EnemyData>();
            model.GoodsList = new List<GoodsData>();
            model.NatureList = new List<NatureData>();

            // Each placement copies its id and transform. Rotation takes the four stored
            // components in Unity's x, y, z, w order, so for example r_x 0, r_y 0.7071, r_z 0 and
            // r_w 0.7071 give a 90 degree turn about the y axis.
            for (int k = 0; k < instanceItem.EnemyItemList.Count; k++)
            {
                LevelItem levelItem = instanceItem.EnemyItemList[k];
                EnemyData item = new EnemyData();
                item.id = levelItem.id;
                item.Position = new Vector3(levelItem.px, levelItem.py, levelItem.pz);
                item.Rotation = new Quaternion(levelItem.r_x, levelItem.r_y, levelItem.r_z, levelItem.r_w);
                item.Scale = new Vector3(levelItem.s_x, levelItem.s_y, levelItem.s_z);

                model.EnemyList.Add(item);
            }
            // The source list is emptied once copied, and the model keeps only its own EnemyData
            // entries.
            instanceItem.EnemyItemList.Clear();

            // Goods and scenery placements are copied the same way as the enemies.
            for (int u = 0; u < instanceItem.GoodsItemList.Count; u++)
            {
                LevelItem levelItem = instanceItem.GoodsItemList[u];
                GoodsData item = new GoodsData();
                item.id = levelItem.id;
                item.Position = new Vector3(levelItem.px, levelItem.py, levelItem.pz);
                item.Rotation = new Quaternion(levelItem.r_x, levelItem.r_y, levelItem.r_z, levelItem.r_w);
                item.Scale = new Vector3(levelItem.s_x, levelItem.s_y, levelItem.s_z);

                model.GoodsList.Add(item);
            }
            instanceItem.GoodsItemList.Clear();

            for (int r = 0; r < instanceItem.NatureItemList.Count; r++)
            {
                LevelItem levelItem = instanceItem.NatureItemList[r];
                NatureData item = new NatureData();
                item.id = levelItem.id;
                item.Position = new Vector3(levelItem.px, levelItem.py, levelItem.pz);
                item.Rotation = new Quaternion(levelItem.r_x, levelItem.r_y, levelItem.r_z, levelItem.r_w);
                item.Scale = new Vector3(levelItem.s_x, levelItem.s_y, levelItem.s_z);

                model.NatureList.Add(item);
            }
            instanceItem.NatureItemList.Clear();

            config.sceneModel = model;
            // Dictionary.Add throws on a repeated scene ID, which stops the parse before the
            // broadcast.
            _table.Add(model.id, config);
        }
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
	{
		if (asset == null || reuslt != DownLoadResult.EN_DOWNLOAD_SUCCESS)
			return;
		_table.Clear();
		TextAsset text = asset.LoadAsset(_strAssetPath, typeof(TextAsset)) as TextAsset;
		MemoryStream sm = new MemoryStream(text.bytes);
		StreamReader sr = new StreamReader(sm, System.Text.Encoding.UTF8);
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int i = 0;
            string[] strs = line.Split(new char[] { '\t' });
            InstanceConfig config = new InstanceConfig();
            SceneModel model = new SceneModel();
            model.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            model.PrefabName = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            config.eType = (InstanceType)int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.strParam = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            config.strDetail = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            MapJson instanceItem = JsonMapper.ToObject<MapJson>(UtilityFunction.StringIsNullOrEmpty(strs[i++]));

            model.EnemyList = new List<EnemyData>();
            model.GoodsList = new List<GoodsData>();
            model.NatureList = new List<NatureData>();

            for (int k = 0; k < instanceItem.EnemyItemList.Count; k++)
            {
                LevelItem levelItem = instanceItem.EnemyItemList[k];
                EnemyData item = new EnemyData();
                item.id = levelItem.id;
                item.Position = new Vector3(levelItem.px, levelItem.py, levelItem.pz);
                item.Rotation = new Quaternion(levelItem.r_x, levelItem.r_y, levelItem.r_z, levelItem.r_w);
                item.Scale = new Vector3(levelItem.s_x, levelItem.s_y, levelItem.s_z);

                model.EnemyList.Add(item);
            }
            instanceItem.EnemyItemList.Clear();

            for (int u = 0; u < instanceItem.GoodsItemList.Count; u++)
            {
                LevelItem levelItem = instanceItem.GoodsItemList[u];
                GoodsData item = new GoodsData();
                item.id = levelItem.id;
                item.Position = new Vector3(levelItem.px, levelItem.py, levelItem.pz);
                item.Rotation = new Quaternion(levelItem.r_x, levelItem.r_y, levelItem.r_z, levelItem.r_w);
                item.Scale = new Vector3(levelItem.s_x, levelItem.s_y, levelItem.s_z);

                model.GoodsList.Add(item);
            }
            instanceItem.GoodsItemList.Clear();

            for (int r = 0; r < instanceItem.NatureItemList.Count; r++)
            {
                LevelItem levelItem = instanceItem.NatureItemList[r];
                NatureData item = new NatureData();
                item.id = levelItem.id;
                item.Position = new Vector3(levelItem.px, levelItem.py, levelItem.pz);
                item.Rotation = new Quaternion(levelItem.r_x, levelItem.r_y, levelItem.r_z, levelItem.r_w);
                item.Scale = new Vector3(levelItem.s_x, levelItem.s_y, levelItem.s_z);

                model.NatureList.Add(item);
            }
            instanceItem.NatureItemList.Clear();

            config.sceneModel = model;
            _table.Add(model.id, config);
        }
        // Unloading with true destroys the text asset, so it comes only after every row is read.
        asset.Unload(true);
		Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
	}

    public InstanceConfig GetInstanceByItemID(int itemId)
    {
        if (_table == null)
            return null;

        if (_table.ContainsKey(itemId))
        {
            return _table[itemId];
        }
        else
        {
            // An unknown ID is logged as an error, not a warning, and yields null.
            Logger.e("the Instance " + itemId + " is error!");
            return null;
        }
    }

    /// <summary>
    /// Returns the live dictionary, which a later load clears and refills in place.
    /// </summary>
    public Dictionary<int, InstanceConfig> GetInstanceTable()
    {
        return _table;
    }

    /// <summary>
    /// Returns the scene's prefab name, or an empty string instead of null for an unknown ID.
    /// </summary>
    public string GetInstanceNameByID(int nInstanceID)
    {
        if(_table.ContainsKey(nInstanceID))
        {
            return _table[nInstanceID].sceneModel.PrefabName;
        }
        return string.Empty;
    }
}
