/*
 * Reads key counts and their probabilities from a comma-separated table into a dictionary keyed by
 * ID. LoadResource requests the asset with LoadResourceConfig as the callback, and LoadConfig
 * parses the same format from an AssetBundle. Both broadcast EN_CONFIG_COMPLETE once every row is
 * stored.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using LitJson;

/// <summary>
/// The probability is kept exactly as read, and nothing here checks its range.
/// </summary>
public class KeyConfig
{
    public int nID;
    public int nNum;
    public float fProbability;
}

public class KeyConfigMgr : ISingleton<KeyConfigMgr>
{
    Dictionary<int, KeyConfig> _table;
    public String _strAssetPath = "KeyConfig";
    public KeyConfigMgr()
	{
		_table = new Dictionary<int, KeyConfig>();
	}

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // A failed download leaves the table as it was and sends no broadcast.
        if (asset == null || reuslt != DownLoadResult.EN_DOWNLOAD_SUCCESS)
            return;
        _table.Clear();
        TextAsset text = asset as TextAsset;
        MemoryStream sm = new MemoryStream(text.bytes);
        StreamReader sr = new StreamReader(sm, System.Text.Encoding.UTF8);
        // The two header lines are skipped.
        sr.ReadLine();
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int i = 0;
            // Columns are ID, count and probability, so for example 2,3,0.25 gives nID 2, nNum 3
            // and fProbability 0.25. Extra columns are ignored, and a repeated ID makes
            // Dictionary.Add throw.
            string[] strs = line.Split(new char[] { ',' });
            KeyConfig config = new KeyConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.fProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]), CultureInfo.InvariantCulture);
            _table.Add(config.nID, config);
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
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int i = 0;
            string[] strs = line.Split(new char[] { ',' });
            KeyConfig config = new KeyConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.fProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]), CultureInfo.InvariantCulture);
            _table.Add(config.nID, config);
        }
        // Unloading with true destroys the text asset, so it follows the parse.
        asset.Unload(true);
		Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
	}

    /// <summary>
    /// Returns the live dictionary. A reload clears and refills it in place, so callers holding it
    /// see the new rows.
    /// </summary>
    public Dictionary<int, KeyConfig> GetKeyConfigDict()
    {
        return _table;
    }
}
