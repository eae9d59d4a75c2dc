/*
 * Reads path lines for levels from a text resource in which every line is a JSON object mapping
 * level numbers to arrays of path items. LoadResourceConfig groups each level's items by their
 * type into a nested dictionary, from level to type to list, and then broadcasts
 * EN_CONFIG_COMPLETE. The two GetLevelLines overloads read either one whole level, or one level
 * and one type, from it.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LevelLinesConfig : ISingleton<LevelLinesConfig>
{
    Dictionary<int, Dictionary<int, List<LevelPathItemInfo>>> _dictPath;
    public String _strAssetPath = "LevelLineConfig";
    public LevelLinesConfig()
    {
        _dictPath = new Dictionary<int, Dictionary<int, List<LevelPathItemInfo>>>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.EN_DOWNLOAD_SUCCESS)
            return;
        _dictPath.Clear();
        TextAsset text = asset as TextAsset;
        MemoryStream sm = new MemoryStream(text.bytes);
        StreamReader sr = new StreamReader(sm, System.Text.Encoding.UTF8);
        // There is no header here, and every non-empty line is parsed as JSON.
        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            JsonData data = JsonMapper.ToObject(UtilityFunction.StringIsNullOrEmpty(line));

            foreach (KeyValuePair<string, JsonData> key in System.Linq.Enumerable.Select(data.Keys, k => new KeyValuePair<string, JsonData>(k, data[k])))
            {
                // The key must be an integer string, or int.Parse throws, and level 0 is skipped.
                int nLevel = int.Parse(key.Key);
                if (key.Key == null || nLevel == 0)
                    continue;
                JsonData levelLines = JsonMapper.ToObject(UtilityFunction.StringIsNullOrEmpty(key.Value.ToString()));
                Dictionary<int, List<LevelPathItemInfo>> dictPath = new Dictionary<int, List<LevelPathItemInfo>>();
                // For example a value of [{type:1},{type:2},{type:1}] gives type 1 the first and
                // third items and type 2 the second, in file order.
                for (int i = 0; i < levelLines.Count; i++)
                {
                    List<LevelPathItemInfo> listPath = new List<LevelPathItemInfo>();
                    LevelPathItemInfo _config = JsonMapper.ToObject<LevelPathItemInfo>(levelLines[i].ToJson());
                    if (!dictPath.ContainsKey(_config.type))
                    {
                        dictPath.Add(_config.type, listPath);
                        listPath.Add(_config);
                    }
                    else
                    {
                        dictPath[_config.type].Add(_config);
                    }
                }
                // The first entry for a level wins, and the same level on a later line is ignored.
                if (!_dictPath.ContainsKey(nLevel))
                {
                    _dictPath.Add(nLevel, dictPath);
                }
            }
        }
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    public List<LevelPathItemInfo> GetLevelLines(int nLevel, int nType)
    {
        if (_dictPath.ContainsKey(nLevel))
        {
            Dictionary<int, List<LevelPathItemInfo>> _mapInfo = _dictPath[nLevel];
            if (_mapInfo.ContainsKey(nType))
            {
                // Returns the stored list itself, or null when the level or the type is absent.
                return _mapInfo[nType];
            }
        }
        return null;
    }

    public Dictionary<int, List<LevelPathItemInfo>> GetLevelLines(int nLevel)
    {
        if (_dictPath.ContainsKey(nLevel))
        {
            return _dictPath[nLevel];
        }

        return null;
    }
}
