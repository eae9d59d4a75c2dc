/*
 * Loads chest drop rows from a text asset and groups them by chest type rather than by ID.
 * LoadResource fetches the asset, and the callback skips two header lines, parses each row and
 * appends it to its type's list before broadcasting EN_CONFIG_COMPLETE with this manager.
 * LoadConfig does the same from an asset bundle and unloads it afterwards.
 * GetChestConfigListByType is the only query.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class ChestConfigMgr : ISingleton<ChestConfigMgr>
{
    /// <summary>
    /// Each list keeps rows in file order. Several rows may share a type, and nID is not checked
    /// for uniqueness.
    /// </summary>
    private Dictionary<ChestType, List<ChestConfig>>  _table;
    public string _strAssetPath = "ChestConfig";

    public ChestConfigMgr()
    {
        _table = new Dictionary<ChestType, List<ChestConfig>>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }


    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // On failure the grouped lists from the last load stay and no event is sent.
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
            // Columns in order: ID, chest name, type number, fragment level, probability. The name
            // sits second, so a comma in it shifts the type and later columns.
            string[] lineSplit = line.Split(',');
            
            ChestConfig config = new ChestConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.strChestName = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);
            // Any integer is cast to ChestType, so a number with no named member is still stored
            // under its own key.
            config.eChestType = (ChestType)(int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++])));
            config.nFragmentLevel = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.fProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]), CultureInfo.InvariantCulture);

            // Creates the list on the first row of a type and appends on later ones. Rows of types
            // 1, 2, 1 give two keys, and type 1 holds two entries.
            if (_table.ContainsKey(config.eChestType))
            {
                _table[config.eChestType].Add(config);
            }
            else
            {
                List<ChestConfig> tempList = new List<ChestConfig>();
                tempList.Add(config);
                _table.Add(config.eChestType, tempList);
            }
        }

        // Reached only if every row parsed. A parse or index error throws before this point,
        // leaving partial lists.
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.SUCCESS)
        {
            return ;
        }
        _table.Clear();
        // Reads a TextAsset named _strAssetPath from inside the bundle.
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
            
            ChestConfig config = new ChestConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.strChestName = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);
            config.eChestType = (ChestType)(int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++])));
            config.nFragmentLevel = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.fProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]), CultureInfo.InvariantCulture);

            if (_table.ContainsKey(config.eChestType))
            {
                _table[config.eChestType].Add(config);
            }
            else
            {
                List<ChestConfig> tempList = new List<ChestConfig>();
                tempList.Add(config);
                _table.Add(config.eChestType, tempList);
            }
        }

        // Releases the bundle and its assets after every row has been copied into records.
        asset.Unload(true);
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    /// <summary>
    /// Returns the stored list itself, so callers that modify it change the table. It returns null
    /// for a type with no rows or before loading.
    /// </summary>
    public List<ChestConfig> GetChestConfigListByType(ChestType type)
    {
        if (_table.ContainsKey(type))
        {
            return _table[type];
        }

        return null;
    }
}
