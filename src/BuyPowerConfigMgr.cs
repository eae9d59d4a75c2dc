/*
 * Loads the stamina store table from a text asset into records keyed by ID. LoadResource requests
 * the fixed asset name BuyPowerConfig, with no language switch. The callback skips two header
 * lines, parses each row, rebuilds _table in place and broadcasts EN_CONFIG_COMPLETE with this
 * manager. LoadConfig reads the same layout from an asset bundle and unloads it after parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class BuyPowerConfigMgr : ISingleton<BuyPowerConfigMgr>
{
    /// <summary>
    /// Cleared and refilled as the same instance on every successful load, so references handed out
    /// earlier see new rows.
    /// </summary>
    private Dictionary<int, BuyPowerConfig> _table;
    public string       _strAssetPath = "BuyPowerConfig";

    public BuyPowerConfigMgr()
    {
        _table = new Dictionary<int, BuyPowerConfig>();
    }

    public void LoadResource()
    {
        // The rows only appear once LoadResourceConfig has run with SUCCESS.
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }


    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // A failed or empty result returns before Clear, so the old rows survive and no completion
        // event goes out.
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
            // Fields must not contain commas. pos reads five columns in order: ID, count, give,
            // cost, image. A row 2,60,10,30,... puts 30 into nCost. Any sixth column is ignored.
            string[] lineSplit = line.Split(',');
            
            BuyPowerConfig config = new BuyPowerConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nGive = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nCost = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.strImage = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);

            // A duplicate ID makes Add throw, and a non-integer cost makes Parse throw. Either
            // stops the load midway with no broadcast.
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
        // The bundle must hold a TextAsset under the same name as _strAssetPath.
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
            
            BuyPowerConfig config = new BuyPowerConfig();

            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++])) ;
            config.nNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nGive = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.nCost = int.Parse(UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]));
            config.strImage = UtilityFunction.StringIsNullOrEmpty(lineSplit[pos++]);

            _table.Add(config.nID, config);
        }

        // The bundle is unloaded with its loaded assets only after every row has been copied out.
        asset.Unload(true);
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    public Dictionary<int, BuyPowerConfig> GetBuyPowerConfigDict()
    {
        // Hands out the live dictionary, not a copy.
        return _table;
    }
}
