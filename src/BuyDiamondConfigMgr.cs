/*
 * Loads the diamond store table from a packaged text asset into records keyed by ID and hands the
 * whole dictionary to callers. LoadResource asks DownLoadResources for the asset under a name
 * fixed in the constructor. The callback skips two header lines, parses each comma-separated row,
 * rebuilds _table in place and then broadcasts EN_CONFIG_COMPLETE with this manager as the
 * payload. LoadConfig parses the same layout from an asset bundle and unloads the bundle
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class BuyDiamondConfigMgr : ISingleton<BuyDiamondConfigMgr>
{
    /// <summary>
    /// Written only by the two load callbacks. It is cleared and refilled as the same instance, so
    /// a dictionary obtained earlier from GetBuyDiamondConfigDict sees the reloaded rows.
    /// </summary>
    private Dictionary<int, BuyDiamondConfig> _table;
    public string       _strAssetPath = "BuyDiamondConfig";

    /// <summary>
    /// Calls the LocalizationMgr singleton, so it must be usable before this one is created. For
    /// English the asset name becomes the localized string for the BuyDiamondConfig key. The name
    /// is never recomputed, so a later language switch does not change what LoadResource fetches.
    /// </summary>
    public BuyDiamondConfigMgr()
    {
        _table = new Dictionary<int, BuyDiamondConfig>();
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English)
        {
            _strAssetPath = ISingleton<LocalizationMgr>.Instance().GetString("BuyDiamondConfig") ;
        }
    }

    public void LoadResource()
    {
        // The table stays empty until LoadResourceConfig runs with a successful result.
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }


    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // On failure the previous rows stay in place and no completion event is sent, because
        // Clear and Broadcast both come after this check.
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
            // This is a plain split with no quote handling, so no field may contain a comma. pos
            // walks the columns in order: ID, count, give, cost, image, give percent. For a row
            // such as 3,100,20,6,... index 3 feeds fCost. Extra columns are ignored, and too few
            // throw IndexOutOfRangeException.
            string[] lineSplit = line.Split(',');
            
            BuyDiamondConfig config = new BuyDiamondConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nGive = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.fCost = float.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.strImage = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);
            config.fGivePercent = float.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]), CultureInfo.InvariantCulture);

            // A repeated ID throws from Add, and a non-numeric field throws from Parse above.
            // Either one aborts the load with _table partly filled and no broadcast.
            _table.Add(config.nID, config);
        }
        // Logs how many rows were loaded.
        Debug.Log("计费的数量" + _table.Count);
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.SUCCESS)
        {
            return ;
        }
        _table.Clear();
        // Looks up a TextAsset inside the bundle under _strAssetPath, so the bundle entry must
        // carry the same name, including the localized one.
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
            
            BuyDiamondConfig config = new BuyDiamondConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++])) ;
            config.nNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nGive = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.fCost = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.strImage = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);
            config.fGivePercent = float.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]), CultureInfo.InvariantCulture);

            _table.Add(config.nID, config);
        }

        // Unload(true) also releases the TextAsset. That no longer matters here, because every
        // value has already been copied into records.
        asset.Unload(true);
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    public Dictionary<int, BuyDiamondConfig> GetBuyDiamondConfigDict()
    {
        // Returns the live dictionary rather than a copy, so changes made by callers alter the
        // table itself.
        return _table;
    }
}
