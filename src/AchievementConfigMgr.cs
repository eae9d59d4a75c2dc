/*
 * Loads the achievement table (comma-separated, two header lines; columns id, diamond reward,
 * title, description) into AchievementConfig rows keyed by id. The English language loads the
 * localized table name (AchievementConfigEng). Broadcasts EN_CONFIG_COMPLETE with this manager
 * when done.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class AchievementConfigMgr : ISingleton<AchievementConfigMgr>
{
    Dictionary<int, AchievementConfig> _table;
    public String _strAssetPath = "AchievementConfig";

    public AchievementConfigMgr()
    {
        _table = new Dictionary<int, AchievementConfig>();
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English)
        {
            _strAssetPath = ISingleton<LocalizationMgr>.Instance().GetString("AchievementConfig");
        }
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
        sr.ReadLine();
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int i = 0;
            // The title and description cannot hold a comma.
            string[] strs = line.Split(',');
            AchievementConfig config = new AchievementConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nDiamond = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.strTitle = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            config.strContent = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            // A repeated id makes Add throw, which stops the load before the broadcast.
            _table.Add(config.nID, config);
        }
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Returns the live dictionary, keyed by achievement id.
    /// </summary>
    public Dictionary<int, AchievementConfig> GetAchievementConfig()
    {
        return _table;
    }
}
