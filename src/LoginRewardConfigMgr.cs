/*
 * Loads daily login rewards from a comma-separated table, each row giving an ID, a day number and
 * a diamond amount, into a dictionary keyed by ID. LoadResource requests the asset with
 * LoadResourceConfig as the callback, and LoadConfig parses the same format from an AssetBundle.
 * Both broadcast EN_CONFIG_COMPLETE when done.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LoginRewardConfig
{
    public int nID;
    public int nDay;
    public int nDiamond;
}

public class LoginRewardConfigMgr : ISingleton<LoginRewardConfigMgr>
{
    Dictionary<int, LoginRewardConfig> _table;
    public String _strAssetPath = "LoginRewardConfig";
    public LoginRewardConfigMgr()
	{
		_table = new Dictionary<int, LoginRewardConfig>();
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
        TextAsset text = asset as TextAsset;
        MemoryStream sm = new MemoryStream(text.bytes);
        StreamReader sr = new StreamReader(sm, System.Text.Encoding.UTF8);
        // The first two lines are headers.
        sr.ReadLine();
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int i = 0;
            // Columns are ID, day and diamonds, so for example 3,3,50 gives nID 3, nDay 3 and
            // nDiamond 50. The day is stored as read, so nothing here ties it to the ID or orders
            // the rows by day, and a repeated ID makes Dictionary.Add throw.
            string[] strs = line.Split(new char[] { ',' });
            LoginRewardConfig config = new LoginRewardConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nDay = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nDiamond = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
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
            LoginRewardConfig config = new LoginRewardConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nDay = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nDiamond = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            _table.Add(config.nID, config);
        }
        // Unloading with true destroys the text asset, so it waits until parsing ends.
        asset.Unload(true);
		Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
	}

    /// <summary>
    /// Returns the live dictionary, which a reload clears and refills in place.
    /// </summary>
    public Dictionary<int, LoginRewardConfig> GetRewardConfigTable()
    {
        return _table;
    }
}
