/*
 * Requests a comma-separated text table through DownLoadResources, skips its two header rows, and
 * groups each row's dialogue entry under its level ID, so all lines for one level come back as a
 * list. Each successful load clears the table first and then broadcasts EN_CONFIG_COMPLETE with
 * this manager, so lookups should wait for that event.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using System.Text;
using System.Collections.Generic;

public class DialogueConfigMgr : ISingleton<DialogueConfigMgr>
{
    /// <summary>
    /// Keyed by level ID, not by row ID; each list keeps its rows in file order.
    /// </summary>
    private Dictionary<int, List<DialogueConfig>> _table;
    public string _strAssetPath = "DialogueConfig";

    public DialogueConfigMgr()
    {
        _table = new Dictionary<int, List<DialogueConfig>>();
    }


    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // On a failed download the old table is kept and no completion event is sent.
        if (asset == null || reuslt != DownLoadResult.OK)
        {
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
            string[] words = strContent.Split(',');
            
            //解析
            DialogueConfig item = new DialogueConfig();
            
            item.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.nLevelID = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.nHeroID = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.strContent = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);

            if (_table.ContainsKey(item.nLevelID))
                _table[item.nLevelID].Add(item);
            else
            {
                _table[item.nLevelID] = new List<DialogueConfig>();
                _table[item.nLevelID].Add(item);
            }
            
        }

        
        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Returns the stored list itself, so callers share it with the table; returns null when the
    /// level has no rows.
    /// </summary>
    public List<DialogueConfig> getLevelDialogue( int nLevel )
    {
        if(!_table.ContainsKey(nLevel))
            return null;

        return _table[nLevel];
    }

}
