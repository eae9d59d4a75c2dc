/*
 * Loads the normal chest table from a text asset into records keyed by ID and offers a score
 * lookup. LoadResource fetches the fixed asset name, and the callback skips two header lines,
 * parses rows, refills _table and broadcasts EN_CONFIG_COMPLETE with this manager. LoadConfig
 * reads the same columns from an asset bundle and unloads it afterwards. GetScoreByLevelID uses
 * its argument as the row ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class ChestNormalConfigMgr : ISingleton<ChestNormalConfigMgr>
{
    /// <summary>
    /// Refilled in place on each successful load, so references held by callers follow the reload.
    /// </summary>
    private Dictionary<int, ChestNormalConfig>     _table;

    public string       _strAssetPath = "ChestNormalConfig";

    public ChestNormalConfigMgr()
    {
        _table = new Dictionary<int, ChestNormalConfig>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }


    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // A failed result keeps the previous rows and skips the completion event.
        if (asset == null || reuslt != DownLoadResult.SUCCESS)
        {
            return ;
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
            // Columns in order: ID, score, fragment level, fragment probability, key probability.
            // A row 5,300,2,0.5,0.1 gives nScore 300 and fKeyProbability 0.1.
            string[] lineSplit = line.Split(',');
            
            ChestNormalConfig config = new ChestNormalConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nScore = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nFragmentLevel = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.fFragmentProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]), CultureInfo.InvariantCulture);
            config.fKeyProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]), CultureInfo.InvariantCulture);

            // Duplicate IDs throw from Add, and a bad number throws from Parse. Both end the load
            // with a partial table and no broadcast.
            _table.Add(config.nID, config);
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
        // Reads the TextAsset named by _strAssetPath out of the bundle.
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
            string[] lineSplit = line.Split(',');
            
            ChestNormalConfig config = new ChestNormalConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nScore = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nFragmentLevel = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.fFragmentProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]), CultureInfo.InvariantCulture);
            config.fKeyProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]), CultureInfo.InvariantCulture);

            _table.Add(config.nID, config);
        }

        // The bundle is unloaded after parsing, once the records hold every value.
        asset.Unload(true);
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    public Dictionary<int, ChestNormalConfig> GetChestNormalConfigDict()
    {
        return _table;
    }

    /// <summary>
    /// Looks the argument up as the table's ID key. For ID 5 in the example above it returns 300. A
    /// missing ID returns 0, which cannot be told apart from a row whose score is 0.
    /// </summary>
    public int GetScoreByLevelID(int nLevelID)
    {
        if (_table.ContainsKey(nLevelID))
        {
            return _table[nLevelID].nScore;
        }

        return 0;
    }
}
