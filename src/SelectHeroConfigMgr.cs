/*
 * Loads the selectable-hero table, a comma-separated text with two header lines, into
 * SelectHeroConfig entries keyed by hero id, and answers queries about heroes and their prices.
 * The constructor picks the asset name and switches to a localized name when the language is
 * English, so LocalizationMgr must be usable before this singleton is first created. LoadResource
 * passes LoadResourceConfig to the downloader, which fills _table and then broadcasts
 * EN_CONFIG_COMPLETE with this instance. The query methods index or scan that table, and the
 * minimum-price query caches its result after its first call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

//英雄配置信息
public class SelectHeroConfig
{
    /// <summary>
    /// Row id from the first column; the table is keyed by nHeroID instead.
    /// </summary>
    public int nID;
    public SelectHeroType eHeroType;
    public int nHeroID;
    public string strHeroName = string.Empty;
    public string strHeroIcon = string.Empty;
    public string strHeroNameSprite = string.Empty;
    public int nHeroLevel;
    public int nNeedFragmentNum; //解锁需要的碎片个数
    public int nPrice;
    public int nBuyType = 1; //购买类型，1钻石
}

//选择英雄配置管理
public class SelectHeroConfigMgr : ISingleton<SelectHeroConfigMgr>
{
    private Dictionary<int, SelectHeroConfig> _table;
    /// <summary>
    /// Holds the smallest nonzero price once it has been computed; 0 means it has not been computed
    /// yet.
    /// </summary>
    private int nHeroMaxCost = 0;

    public string _strAssetPath = "SelectHeroConfig";


    public SelectHeroConfigMgr()
    {
        _table = new Dictionary<int, SelectHeroConfig>();

        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English)
        {
            // For English, the asset name is the localization string stored under the key
            // SelectHeroConfig and replaces the default.
            _strAssetPath = ISingleton<LocalizationMgr>.Instance().GetString("SelectHeroConfig");
        }
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.EN_SUCESS)
        {
            return;
        }

        _table.Clear();
        TextAsset ta = asset as TextAsset;
        MemoryStream stream = new MemoryStream(ta.bytes);
        StreamReader reader = new StreamReader(stream, Encoding.UTF8);

        reader.ReadLine();
        reader.ReadLine();

        while (!reader.EndOfStream)
        {

            string line = reader.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int index = 0;
            // Ten comma-separated fields are read in order, and a row with fewer throws during
            // indexing.
            string[] row = line.Split(',');

            SelectHeroConfig config = new SelectHeroConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            // The integer is cast to SelectHeroType without checking that it names a defined
            // member.
            config.eHeroType = (SelectHeroType)(int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++])));
            config.nHeroID = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));

            config.strHeroName = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            // The icon and name-sprite columns are stored raw, without the helper applied to the
            // other fields.
            config.strHeroIcon = row[index++];
            config.strHeroNameSprite = row[index++];
            config.nHeroLevel = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            config.nNeedFragmentNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));

            config.nPrice = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            config.nBuyType = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));

            // Keyed by nHeroID, so two rows for the same hero make Add throw and stop the load
            // before the broadcast.
            _table.Add(config.nHeroID, config);


        }

        Messenger.Broadcast(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// 加载选择英雄配置表
    /// </summary>
    private void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.EN_SUCESS)
        {
            return;
        }

        _table.Clear();
        TextAsset ta = (TextAsset)asset.LoadAsset(_strAssetPath, typeof(TextAsset));
        MemoryStream stream = new MemoryStream(ta.bytes);
        StreamReader reader = new StreamReader(stream, Encoding.UTF8);

        reader.ReadLine();
        reader.ReadLine();

        while (!reader.EndOfStream)
        {
            string line = reader.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int index = 0;
            string[] row = line.Split(',');

            SelectHeroConfig config = new SelectHeroConfig();
            config.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            config.eHeroType = (SelectHeroType)(int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++])));
            config.nHeroID = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));

            config.strHeroName = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            config.strHeroIcon = row[index++];
            config.strHeroNameSprite = row[index++];
            config.nHeroLevel = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            config.nNeedFragmentNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
           
            config.nPrice = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            config.nBuyType = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            
            _table.Add(config.nHeroID, config);

        }

        asset.Unload(true);
        Messenger.Broadcast(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    //通过heroid获取英雄配置信息
    public SelectHeroConfig GetSelectHeroConfigByHeroID(int nHeroID)
    {
        if (_table == null)
        {
            return null;
        }


        if (_table.ContainsKey(nHeroID))
        {
            return _table[nHeroID];
        }

        Logger.w("the nHeroID " + nHeroID + " is error!");

        return null;

    }

    //通过type获取英雄配置信息
    public List<SelectHeroConfig> GetSelectHeroConfigByType(SelectHeroType type)
    {
        // Builds a new list on every call by scanning all entries. The list follows dictionary
        // enumeration order, and an empty list means no hero has that type.
        List<SelectHeroConfig> listConfigs = new List<SelectHeroConfig>();

        foreach (KeyValuePair<int, SelectHeroConfig> one in _table)
        {
            SelectHeroConfig value = one.Value;
            if (value.eHeroType == type)
            {
                listConfigs.Add(value);

            }
        }

        return listConfigs;
    }

    //获取所有英雄配置信息
    public Dictionary<int, SelectHeroConfig> GetSelectHeroConfigDict()
    {
        return _table;

    }

    //获取选择英雄需要的钻石
    public int GetHeroCostDiamond(int nHeroID)
    {
        if (_table == null)
        {
            return 0;
        }


        // A price is returned only when the buy type is 1; in every other case a warning is logged
        // and 0 is returned. Example: a hero with price 300 and buy type 2 gives 0, the same
        // result as an unknown id.
        if (_table.ContainsKey(nHeroID) && _table[nHeroID].nBuyType == 1)
        {
            return _table[nHeroID].nPrice;
        }

        Logger.w("the nHeroID " + nHeroID + " is error!");

        return 0;


    }


    //获取英雄最小消耗钻石
    public int GetHeroCostDiamondMin()
    {
        // Only nonzero prices are collected and sorted ascending, and the first one is cached.
        // Example: prices 0, 500 and 200 give the list 200, 500 and the result 200. The table must
        // hold at least one nonzero price when this is first called, since the first element of
        // the sorted list is read.
        if (nHeroMaxCost == 0)
        {
            List<int> listCost = new List<int>();
            foreach (KeyValuePair<int, SelectHeroConfig> one in _table)
            {
                if (one.Value.nPrice !=0)
                {
                    listCost.Add(one.Value.nPrice);
                }
            }

            listCost.Sort((int a,int b)=>
            {
                return a.CompareTo(b);
            });

            nHeroMaxCost = listCost[0];
        }
	

        return nHeroMaxCost;
    }
	
}
