/*
 * Reads a comma-separated table of fragment counts, skipping two header lines, and stores one
 * FragmentNumConfig per ID holding a count and a float probability. Either LoadResourceConfig, fed
 * by DownLoadResources, or LoadConfig, fed by an AssetBundle, clears the table, parses every row
 * and then broadcasts EN_CONFIG_COMPLETE. GetFragmentNumConfig hands the whole table to callers.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using System.Text;
using System.Collections.Generic;


public class FragmentNumConfig
{
    public int nID;
    public int nNum;
    /// <summary>
    /// Stored exactly as parsed from the third column, e.g. "0.25" gives 0.25; no range is applied.
    /// </summary>
    public float fProbability;
}

public class FragmentNumConfigMgr : ISingleton<FragmentNumConfigMgr>
{
    private Dictionary<int, FragmentNumConfig> _table;
    public string _strAssetPath = "FragmentNumConfig";

    public FragmentNumConfigMgr()
    {
        _table = new Dictionary<int, FragmentNumConfig>();
    }


    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.OK)
        {
            // A failed download returns before Clear, so earlier entries survive and no event
            // fires.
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
            // Only the first three columns are read; any extra columns in a row are ignored.
            string[] words = strContent.Split(',');
            
            //解析
            FragmentNumConfig item = new FragmentNumConfig();
            
            item.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.nNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.fProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]), System.Globalization.CultureInfo.InvariantCulture);

            // Duplicate IDs make Add throw and end the load without the broadcast.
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
            FragmentNumConfig item = new FragmentNumConfig();

            item.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.nNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.fProbability = float.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]), System.Globalization.CultureInfo.InvariantCulture);

            _table.Add(item.nID, item);
        }

        // Unloaded with true after the loop, once txt is no longer needed.
        asset.Unload(true);
        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so it is empty until a load completes and it
    /// changes on reload.
    /// </summary>
    public Dictionary<int, FragmentNumConfig> GetFragmentNumConfig()
    {
        return _table;
    }
}
