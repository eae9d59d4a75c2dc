/*
 * Loads chest descriptions from a text asset into a dictionary keyed by chest type, one entry per
 * type. LoadResource fetches the asset, and the callback skips two header lines, parses rows,
 * refills _table in place and broadcasts EN_CONFIG_COMPLETE with this manager. LoadConfig parses
 * the same layout from an asset bundle and unloads the bundle when done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ChestDetailConfigMgr : ISingleton<ChestDetailConfigMgr>
{
    /// <summary>
    /// Keyed by type, not by nID, so the table can hold at most one description per ChestType.
    /// </summary>
    private Dictionary<ChestType, ChestDetailConfig>  _table;
    public string _strAssetPath = "ChestDetailConfig";

    public ChestDetailConfigMgr()
    {
        _table = new Dictionary<ChestType, ChestDetailConfig>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }


    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // Returns before Clear, so a failed load keeps the earlier descriptions and raises no
        // event.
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
            // Columns in order: ID, type number, name, diamond price, detail. Detail text is split
            // on commas like every other field, so a comma in it would cut the text short.
            string[] lineSplit = line.Split(',');
            
            ChestDetailConfig config = new ChestDetailConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            // The integer is cast without checking, so undefined ChestType values are kept as
            // keys.
            config.eType = (ChestType)(int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++])));
            config.strChestName = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);
            config.nDiamond = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.strDetail = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);
          

            // A second row with the same type throws from Add, aborting the load without a
            // broadcast.
            _table.Add(config.eType, config);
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
        // The bundle entry must use the same name as _strAssetPath.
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
            
            ChestDetailConfig config = new ChestDetailConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.eType = (ChestType)(int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++])));
            config.strChestName = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);
            config.nDiamond = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.strDetail = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);

            _table.Add(config.eType, config);
        }

        // The bundle is released only once all rows have been copied out.
        asset.Unload(true);
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    public Dictionary<ChestType, ChestDetailConfig> GetChestDetailConfigDict()
    {
        // The live dictionary is returned, and a reload clears and refills this same instance.
        return _table;
    }
}
