/*
 * Loads fragment-type rows from comma-separated text with two header lines into a table keyed by
 * ID, each row giving a type name, a SelectHeroType value and a float probability. The text comes
 * through DownLoadResources into LoadResourceConfig, or from an AssetBundle into LoadConfig. Both
 * clear the table, parse every row and broadcast EN_CONFIG_COMPLETE once done, and
 * GetFragmentTypeConfig exposes the table.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using System.Text;
using System.Collections.Generic;


public class FragmentTypeConfig
{
    public int nID;
    public string strTypeName = string.Empty;
    /// <summary>
    /// Set from the third column by casting an int, e.g. "2" becomes (SelectHeroType)2; values the
    /// enum does not define are kept without error.
    /// </summary>
    public SelectHeroType eType;
    public float fProbability;
}

public class FragmentTypeConfigMgr : ISingleton<FragmentTypeConfigMgr>
{
    private Dictionary<int, FragmentTypeConfig> _table;
    public string _strAssetPath = "FragmentTypeConfig";

    public FragmentTypeConfigMgr()
    {
        _table = new Dictionary<int, FragmentTypeConfig>();
    }


    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.OK)
        {
            // Failure keeps the earlier table and skips the broadcast.
            return;
        }

        _table.Clear();

        TextAsset txt = asset as TextAsset;
        MemoryStream ms = new MemoryStream(txt.bytes);
        StreamReader sr = new StreamReader(ms, Encoding.UTF8);
        sr.ReadLine();
        sr.ReadLine();
        while (!sr.EndOfStream)
        {
            string strContent = sr.ReadLine();
            if (strContent == null || strContent == string.Empty || strContent.Length == 0)
            {
                continue;
            }

            int nIndex = 0;
            // Columns are taken in fixed order by nIndex: ID, type name, type number, probability.
            string[] words = strContent.Split(',');
            
            //解析
            FragmentTypeConfig item = new FragmentTypeConfig();
            
            item.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.strTypeName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.eType = (SelectHeroType)( int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++])) );
            // float.Parse uses the invariant culture, so the file must use '.' as the decimal
            // separator.
            item.fProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]), System.Globalization.CultureInfo.InvariantCulture);

            // A repeated ID throws from Add, leaving later rows unread.
            _table.Add(item.nID, item);
        }

        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    private void LoadConfig(UnityEngine.AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.OK)
        {
            return;
        }

        _table.Clear();

        // Loaded by name from the bundle, which is unloaded only after all rows are copied out.
        TextAsset txt = asset.LoadAsset(_strAssetPath, typeof(TextAsset)) as TextAsset;
        MemoryStream ms = new MemoryStream(txt.bytes);
        StreamReader sr = new StreamReader(ms, Encoding.UTF8);
        sr.ReadLine();
        sr.ReadLine();
        while (!sr.EndOfStream)
        {
            string strContent = sr.ReadLine();
            if (strContent == null || strContent == string.Empty || strContent.Length == 0)
            {
                continue;
            }

            int nIndex = 0;
            string[] words = strContent.Split(',');

            //解析
            FragmentTypeConfig item = new FragmentTypeConfig();

            item.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.strTypeName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.eType = (SelectHeroType)(int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++])));
            item.fProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]), System.Globalization.CultureInfo.InvariantCulture);

            _table.Add(item.nID, item);
        }

        asset.Unload(true);
        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Gives callers the live dictionary, which each later load clears and refills.
    /// </summary>
    public Dictionary<int, FragmentTypeConfig> GetFragmentTypeConfig()
    {
        return _table;
    }
}
