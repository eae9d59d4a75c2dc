/*
 * Loads the chapter table from a text asset into records keyed by chapter ID and answers lookups
 * on it. The constructor picks a localized asset name for English. LoadResource fetches that
 * asset, and the callback parses rows after two header lines, rebuilds _table and broadcasts
 * EN_CONFIG_COMPLETE with this manager. The query methods read _table directly, so before a load
 * finishes they see an empty table and return 0 or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ChapterConfigMgr : ISingleton<ChapterConfigMgr>
{
    /// <summary>
    /// Cleared in place on reload, so a dictionary returned earlier tracks the current contents.
    /// </summary>
    private Dictionary<int, ChapterConfig> _table;
    public string _strAssetPath = "ChapterConfig";

    /// <summary>
    /// LocalizationMgr must be ready first. The asset name is fixed here and never updated when the
    /// language changes later.
    /// </summary>
    public ChapterConfigMgr()
    {
        _table = new Dictionary<int, ChapterConfig>();
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English)
        {
            _strAssetPath = ISingleton<LocalizationMgr>.Instance().GetString("ChapterConfig");
        }
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }


    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // Old rows and the absence of a completion event both persist on failure, because Clear
        // and Broadcast follow this check.
        if (asset == null || reuslt != DownLoadResult.SUCCESS)
        {
            return;
        }
        _table.Clear();

        TextAsset txtAsset = asset as TextAsset;
        MemoryStream stream = new MemoryStream(txtAsset.bytes);

        StreamReader sr = new StreamReader(stream, Encoding.UTF8);
        // read the title.
        sr.ReadLine();
        // read the annotation line.
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();

            if (line == null || line == String.Empty || line.Length == 0)
            {
                continue;
            }

            int pos = 0;
            // Columns in order: CID, name, needed stars, needed diamonds, type. The name is column
            // two, so it must not contain a comma or every later column shifts.
            string[] lineSplit = line.Split(',');
            
            ChapterConfig config = new ChapterConfig();

            config.nCID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++])) ;
            config.strName = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);
            config.nNeedStar = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nNeedDiamond = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nCType = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));


            // A repeated CID throws from Add and ends the load without a broadcast.
            _table.Add(config.nCID, config);
        }

        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.SUCCESS)
        {
            return ;
        }
        _table.Clear();
        TextAsset txtAsset = (TextAsset)System.Convert.ChangeType(asset.LoadAsset(_strAssetPath, typeof(TextAsset)), typeof(TextAsset));
        MemoryStream stream = new MemoryStream(txtAsset.bytes);

        StreamReader sr = new StreamReader(stream, Encoding.UTF8);
        // read the title.
        sr.ReadLine();
        // read the annotation line.
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();

            if (line == null || line == String.Empty || line.Length == 0)
            {
                continue;
            }

            int pos = 0;
            // This reader consumes only four columns, so nCType keeps its default of 0 for rows
            // loaded here.
            string[] lineSplit = line.Split(',');
            
            ChapterConfig config = new ChapterConfig();

            config.nCID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++])) ;
            config.strName = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);
            config.nNeedStar = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nNeedDiamond = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));

            _table.Add(config.nCID, config);
        }

        // The bundle and its assets are released after parsing has copied every value out.
        asset.Unload(true);
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    public Dictionary<int, ChapterConfig> GetChapterConfigDict()
    {
        return _table;
    }

    public int GetChapterNeedStarByCID(int nCID)
    {
        // An unknown CID returns 0, the same value as a chapter that needs no stars.
        if (_table.ContainsKey(nCID))
        {
            return _table[nCID].nNeedStar;
        }

        return 0;
    }
    
    public ChapterConfig GetChapterConfigByCID(int nCID)
    {
        if (_table.ContainsKey(nCID))
        {
            return _table[nCID];
        }

        // Callers must handle null for a CID that is not in the table.
        return null;
    }

    /// <summary>
    /// Scans every row and keeps the largest CID whose nCType is 1. With CIDs 1 and 2 of type 1 and
    /// CID 101 of type 2 it returns 2. It returns 0 when the table is empty or no row has type 1,
    /// and it never returns a negative CID.
    /// </summary>
    public int GetMaxMainChapterID() 
    {
        int nMaxDanID = 0;
        foreach (var it in _table)
        {
            if (it.Value.nCID > nMaxDanID && it.Value.nCType == 1)
            {
                nMaxDanID = it.Value.nCID;
            }
        }
        return nMaxDanID;
    }
    /// <summary>
    /// Same scan without the type filter, so the example above gives 101. An empty table gives 0.
    /// </summary>
    public int GetMaxChapterID()
    {
        int nMaxDanID = 0;
        foreach (var it in _table)
        {
            if (it.Value.nCID > nMaxDanID)
            {
                nMaxDanID = it.Value.nCID;
            }
        }
        return nMaxDanID;
    }
}
