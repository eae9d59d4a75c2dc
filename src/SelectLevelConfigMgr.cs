/*
 * Loads the level-select table (comma-separated, two header lines; the same columns the developer
 * panel reads: id, chapter id, number text, LevelType, X, Y, star count) into SelectLevelConfig
 * rows, listed per chapter in file order. An eighth column names the levels a feeder level opens
 * once passed, as key:levelId pairs joined by '&' (for example 1:12&2:13); empty means none.
 * Broadcasts EN_CONFIG_COMPLETE with this manager when done, like the other tables.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class SelectLevelConfigMgr : ISingleton<SelectLevelConfigMgr>
{
    Dictionary<int, SelectLevelConfig> _table;
    Dictionary<int, List<SelectLevelConfig>> _tableByCID;
    Dictionary<int, Dictionary<string, int>> _feederLevelDict;
    public String _strAssetPath = "SelectLevelConfig";

    public SelectLevelConfigMgr()
    {
        _table = new Dictionary<int, SelectLevelConfig>();
        _tableByCID = new Dictionary<int, List<SelectLevelConfig>>();
        _feederLevelDict = new Dictionary<int, Dictionary<string, int>>();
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
        _tableByCID.Clear();
        _feederLevelDict.Clear();
        TextAsset text = asset as TextAsset;
        MemoryStream sm = new MemoryStream(text.bytes);
        StreamReader sr = new StreamReader(sm, System.Text.Encoding.UTF8);
        sr.ReadLine();
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int i = 0;
            string[] strs = line.Split(',');
            SelectLevelConfig config = new SelectLevelConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nCID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.strNum = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            config.eType = (LevelType)(int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            config.nPosX = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nPosY = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nStarNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            // A repeated level id makes Add throw, which stops the load before the broadcast.
            _table.Add(config.nID, config);

            if (!_tableByCID.ContainsKey(config.nCID))
            {
                _tableByCID.Add(config.nCID, new List<SelectLevelConfig>());
            }
            _tableByCID[config.nCID].Add(config);

            string[] feeders = strs[i++].Split('&');
            for (int j = 0; j < feeders.Length; j++)
            {
                string[] pair = feeders[j].Split(':');
                if (pair.Length == 2)
                {
                    if (!_feederLevelDict.ContainsKey(config.nID))
                    {
                        _feederLevelDict.Add(config.nID, new Dictionary<string, int>());
                    }
                    _feederLevelDict[config.nID].Add(pair[0], int.Parse(pair[1]));
                }
            }
        }
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// The levels of a chapter in file order; an empty list for an unknown chapter.
    /// </summary>
    public List<SelectLevelConfig> GetSelectLevelConfigByCID(int nCID)
    {
        if (_tableByCID.ContainsKey(nCID))
        {
            return _tableByCID[nCID];
        }
        return new List<SelectLevelConfig>();
    }

    /// <summary>
    /// The levels a feeder level opens, or null when it opens none.
    /// </summary>
    public Dictionary<string, int> GetFeederLevelDict(int nLevelID)
    {
        if (_feederLevelDict.ContainsKey(nLevelID))
        {
            return _feederLevelDict[nLevelID];
        }
        return null;
    }

    /// <summary>
    /// The star count of a level of the chapter, or 0 when the chapter has no such level.
    /// </summary>
    public int GetLevelStarTotalNumber(int nCID, int nLevelID)
    {
        List<SelectLevelConfig> list = GetSelectLevelConfigByCID(nCID);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].nID == nLevelID)
            {
                return list[i].nStarNum;
            }
        }
        return 0;
    }
}
