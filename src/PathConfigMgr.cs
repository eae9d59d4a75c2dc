/*
 * Loads the level path table, a tab-separated text with one header line, where each row holds a
 * level id, a resource name and a JSON text describing paths. Each row is kept as a PathConfig in
 * _table. Its JSON is also unpacked into _dictPath, which maps level id to direction number to an
 * ordered list of PathItemInfo entries. LoadResource passes LoadResourceConfig to the downloader;
 * after all rows are parsed that callback broadcasts EN_CONFIG_COMPLETE with this instance. Both
 * Get methods read only _dictPath and return null for unknown keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using Games.LevelModule;

using UnityEngine;

//关卡路径配置
public class PathConfig
{
    /// <summary>
    /// Level id, the key used in both _table and _dictPath.
    /// </summary>
    public int nID;
    public string strResourceName = string.Empty;
    /// <summary>
    /// Raw JSON path text exactly as read from the third column.
    /// </summary>
    public string strInfo = string.Empty;
}
/// <summary>
/// 关卡路径配置管理
/// </summary>
public class PathConfigMgr : ISingleton<PathConfigMgr>
{
    private Dictionary<int, PathConfig> _table;
    public string _strAssetPath = "PathConfig";
    /// <summary>
    /// Filled row by row alongside _table; the inner keys are direction numbers counted from 1.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<PathItemInfo>>> _dictPath = new Dictionary<int, Dictionary<int, List<PathItemInfo>>>();   //关卡ID、[directon,PathItemInfo]

    public PathConfigMgr()
    {
        _table = new Dictionary<int, PathConfig>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.EN_SUCESS)
        {
            // A failed download returns without logging and without broadcasting.
            return;
        }

        _table.Clear();
        _dictPath.Clear();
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
            // Fields are tab-separated, so the JSON column can keep its commas.
            string[] row = line.Split('\t');

            PathConfig config = new PathConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            config.strResourceName = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            config.strInfo = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            _table.Add(config.nID, config);

            //解析路径信息
            JsonData fileRoot = JsonMapper.ToObject(config.strInfo);
            Dictionary<int, List<PathItemInfo>> dictDirect = new Dictionary<int, List<PathItemInfo>>();
            // The JSON root is an object whose member count gives the number of directions. Its
            // keys must be the texts "1" up to that count with no gaps, because each one is looked
            // up by number.
            int nDirectCount = fileRoot.Count;

            //第一层 方向
            for (int directIndex = 1; directIndex <= nDirectCount; ++directIndex)
            {
                List<PathItemInfo> listInfo = new List<PathItemInfo>();
                // Each member value is itself a JSON string that gets parsed a second time.
                // Example: {"1":"[{..},{..}]","2":"[{..}]"} gives direction 1 with two items and
                // direction 2 with one.
                JsonData itemData = JsonMapper.ToObject((string)(fileRoot[directIndex.ToString()]));

                for (int i = 0; i < itemData.Count; i++)
                {
                    // Each array element is written back to JSON and mapped onto PathItemInfo, so
                    // its member names must match that type's fields.
                    PathItemInfo item = JsonMapper.ToObject<PathItemInfo>(itemData[i].ToJson());
                    listInfo.Add(item);
                }

                dictDirect.Add(directIndex, listInfo);
            }
            // A repeated level id makes this Add throw, as the _table.Add above does.
            _dictPath.Add(config.nID, dictDirect);
        }

        Messenger.Broadcast(SystemEventType.EN_CONFIG_COMPLETE, this);

    }

    /// <summary>
    /// 加载关卡路径配置表
    /// </summary>
    private void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.EN_SUCESS)
        {
            return;
        }

        _table.Clear();
        TextAsset ta = (TextAsset)asset.LoadAsset(_strAssetPath, typeof(TextAsset));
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

            PathConfig config = new PathConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            config.strResourceName = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            config.strInfo = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            _table.Add(config.nID, config);


            //解析路径信息
            JsonData fileRoot = JsonMapper.ToObject(config.strInfo);
            Dictionary<int, List<PathItemInfo>> dictDirect = new Dictionary<int, List<PathItemInfo>>();
            int nDirectCount = fileRoot.Count;

            //第一层 方向
            for (int directIndex = 1; directIndex <= nDirectCount; ++directIndex)
            {
                List<PathItemInfo> listInfo = new List<PathItemInfo>();
                JsonData itemData = JsonMapper.ToObject((string)(fileRoot[directIndex.ToString()]));

                for (int i = 0; i < itemData.Count; i++)
                {
                    PathItemInfo item = JsonMapper.ToObject<PathItemInfo>(itemData[i].ToJson());
                    listInfo.Add(item);
                }

                dictDirect.Add(directIndex, listInfo);
            }
            _dictPath.Add(config.nID, dictDirect);
        }

        // The bundle and its loaded objects are freed only after parsing has finished.
        asset.Unload(true);
        Messenger.Broadcast(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    public Dictionary<int, List<PathItemInfo>> GetPathDictByLevelID(int nLevelID)
    {
        if (_dictPath.ContainsKey(nLevelID))
        {
            // Returns the stored inner dictionary itself rather than a copy.
            return _dictPath[nLevelID];
        }
        return null;
    }


    /// <summary>
    /// nPathID is a direction number counted from 1, as in the JSON keys; the result is null when
    /// either the level or the direction is absent.
    /// </summary>
    public List<PathItemInfo> GetPathItemInfoListByID(int nLevelID, int nPathID)
    {
        if (_dictPath.ContainsKey(nLevelID))
        {
            var dict = _dictPath[nLevelID];
            if (dict.ContainsKey(nPathID))
            {
                return dict[nPathID];
            }
        }
        return null;
    }

}
