/*
 * Holds hero ability rows read from a comma-separated text resource, indexed two ways: by ability
 * ID, and in lists by owning hero ID. LoadResource asks DownLoadResources for the asset under
 * Data/ and hands over LoadResourceConfig as the callback. That callback parses every row into
 * both dictionaries and then broadcasts EN_CONFIG_COMPLETE. LoadConfig parses the same format out
 * of an AssetBundle and unloads the bundle afterwards. Lookups read the dictionaries as they
 * stand, so they find nothing before the completion broadcast.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


public class HeroAbilityConfigMgr : ISingleton<HeroAbilityConfigMgr>
{
	Dictionary<int, HeroAbilityConfig> _table;
    Dictionary<int, List<HeroAbilityConfig>> _heroAbilityConfigByHeroIDDict;
    /// <summary>
    /// Resource name passed to the download. The constructor swaps it for a localized string when
    /// the language is English, and both loaders read whichever name results.
    /// </summary>
    public String _strAssetPath = "HeroAbilityConfig";
    public HeroAbilityConfigMgr()
	{
		_table = new Dictionary<int, HeroAbilityConfig>();
        _heroAbilityConfigByHeroIDDict = new Dictionary<int, List<HeroAbilityConfig>>();
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English)
        {
            _strAssetPath = ISingleton<LocalizationMgr>.Instance().GetString("HeroAbilityConfig");
        }
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // A failed download or a missing asset leaves both tables untouched and broadcasts
        // nothing, so listeners waiting for completion never hear from this table.
        if (asset == null || reuslt != DownLoadResult.EN_DOWNLOAD_SUCCESS)
            return;
        _table.Clear();
        _heroAbilityConfigByHeroIDDict.Clear();
        TextAsset text = asset as TextAsset;
        MemoryStream sm = new MemoryStream(text.bytes);
        StreamReader sr = new StreamReader(sm, System.Text.Encoding.UTF8);
        // The first two lines are header rows and are never parsed.
        sr.ReadLine();
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int i = 0;
            // Columns in order are ability ID, hero ID, detail text and need-buy flag. For example
            // 101,5,Double jump,1 gives nID 101, nHeroID 5 and bNeedBuy true, and any flag value
            // other than 1 gives false. The detail text cannot contain a comma, because one would
            // shift the flag into the wrong column.
            string[] strs = line.Split(new char[] { ',' });
            HeroAbilityConfig config = new HeroAbilityConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nHeroID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.strAbilityDetail = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            config.bNeedBuy = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])) == 1);
            // Dictionary.Add throws on a repeated ability ID, which stops the parse before the
            // broadcast.
            _table.Add(config.nID, config);

            // Groups abilities under their hero in file order, creating the list when the first
            // ability for that hero is seen.
            if (_heroAbilityConfigByHeroIDDict.ContainsKey(config.nHeroID))
            {
                _heroAbilityConfigByHeroIDDict[config.nHeroID].Add(config);
            }
            else
            {
                List<HeroAbilityConfig> configList = new List<HeroAbilityConfig>();
                configList.Add(config);
                _heroAbilityConfigByHeroIDDict.Add(config.nHeroID, configList);
            }
        }
        // Passes this instance as the payload so a listener can tell which table finished.
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
	{
		if (asset == null || reuslt != DownLoadResult.EN_DOWNLOAD_SUCCESS)
			return;
		_table.Clear();
		_heroAbilityConfigByHeroIDDict.Clear();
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
			HeroAbilityConfig config = new HeroAbilityConfig();
			config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.nHeroID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            config.strAbilityDetail = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            config.bNeedBuy = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])) == 1);
			_table.Add(config.nID, config);

            if (_heroAbilityConfigByHeroIDDict.ContainsKey(config.nHeroID))
            {
                _heroAbilityConfigByHeroIDDict[config.nHeroID].Add(config);
            }
            else
            {
                List<HeroAbilityConfig> configList = new List<HeroAbilityConfig>();
                configList.Add(config);
                _heroAbilityConfigByHeroIDDict.Add(config.nHeroID, configList);
            }
        }
		// Unloading with true also destroys the text asset, which is why every row is parsed
		// first.
		asset.Unload (true);
		Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    public HeroAbilityConfig GetHeroAbilityConfigByID(int nID)
    {
        if (_table == null)
            return null;
        if (_table.ContainsKey(nID))
        {
            return _table[nID];
        }
        else
        {
            // An unknown ID logs a warning and yields null, so callers must check for null.
            Logger.w("the nID " + nID + " is error!");
            return null;
        }
    }

    public List<HeroAbilityConfig> GetHeroAbilityConfigByHeroID(int nHeroID)
    {
        if (_heroAbilityConfigByHeroIDDict.ContainsKey(nHeroID))
        {
            // Returns the stored list itself, so changes a caller makes to it alter the table.
            return _heroAbilityConfigByHeroIDDict[nHeroID];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Builds a fresh list on each call by scanning every ability, in the dictionary's enumeration
    /// order.
    /// </summary>
    public List<HeroAbilityConfig> GetHeroAbilityConfigByNeedBuy()
    {
        List<HeroAbilityConfig> listHeroAbilityConfig = new List<HeroAbilityConfig>();
        foreach (KeyValuePair<int, HeroAbilityConfig> item in _table)
        {
            HeroAbilityConfig config = item.Value;

            if(config.bNeedBuy)
            {
                listHeroAbilityConfig.Add(config);
            }
        }
        return listHeroAbilityConfig;
    }
}
