/*
 * Builds a table of EffectModel objects keyed by ID from a comma-separated effect table whose
 * first two lines are headers. Each row gives an ID, name, prefab name, character ID, mount name,
 * an ampersand-joined mount position, an end time and a delay. These fill an EffectStruct that is
 * handed to the EffectModel constructor. The text arrives either from DownLoadResources or from an
 * AssetBundle; both paths clear the table before parsing and broadcast EN_CONFIG_COMPLETE
 * afterwards, and GetEffectByItemID and GetEffectTable read the result.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using System.Text;
using System.Collections.Generic;

public class EffectConfig : ISingleton<EffectConfig>
{
    /// <summary>
    /// Keyed by model.Id, read back from the built EffectModel rather than from the raw column.
    /// </summary>
    private Dictionary<int, EffectModel> Table_;
    public string strAssetPath_ = "EffectConfig";

    public EffectConfig()
    {
        Table_ = new Dictionary<int,EffectModel>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", strAssetPath_, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.OK)
        {
            // A failed load leaves the previous entries in place and sends no completion event.
            return;
        }

        Table_.Clear();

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
            EffectStruct item;
            item = new EffectStruct();
            item.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.name = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.prefabName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.CharacterId = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.MountName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            // The sixth column is split on '&' into x, y and z; for example "0.5&1.2&0" gives
            // (0.5, 1.2, 0).
            string[] value = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Split('&');
            // Exactly three parts are required; any other count, such as "1&2", falls back to
            // Vector3.zero instead of throwing.
            if (value.Length == 3)
            {
                item.MountPosition = new Vector3()
                {
                    x = float.Parse(value[0]),
                    y = float.Parse(value[1]),
                    z = float.Parse(value[2])
                };
            }
            else { item.MountPosition = Vector3.zero; };
            // EndTime is read as a float but delay as an int, so a delay written like 0.5 makes
            // int.Parse throw.
            item.EndTime = float.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.delay = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            EffectModel model = new EffectModel(item);

            // Add throws on a repeated ID, which aborts the rest of the file and the broadcast.
            Table_.Add(model.Id, model);
        }

        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    private void LoadConfig(UnityEngine.AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.OK)
        {
            return;
        }

        Table_.Clear();

        // Same parsing as LoadResourceConfig, but the text asset is fetched from the bundle by
        // name, and the bundle is unloaded once all rows are copied.
        TextAsset txt = asset.LoadAsset(strAssetPath_, typeof(TextAsset)) as TextAsset;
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
            EffectStruct item;
            item = new EffectStruct();
            item.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.name = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.prefabName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.CharacterId = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.MountName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            string[] value = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Split('&');
            if (value.Length == 3)
            {
                item.MountPosition = new Vector3()
                {
                    x = float.Parse(value[0]),
                    y = float.Parse(value[1]),
                    z = float.Parse(value[2])
                };
            }
            else { item.MountPosition = Vector3.zero; };
            item.EndTime = float.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.delay = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            EffectModel model = new EffectModel(item);

            Table_.Add(model.Id, model);
        }

        asset.Unload(true);
        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Logs a warning and returns null when the ID is absent.
    /// </summary>
    public EffectModel GetEffectByItemID(int itemId)
    {
        if (Table_ == null)
        {
            return null;
        }

        if (Table_.ContainsKey(itemId))
            return Table_[itemId];

        Logger.w("the Model" + itemId + " is error!");
        return null;
    }
	
    /// <summary>
    /// Hands out the live dictionary, so a later reload's Clear and refill are visible to holders,
    /// and edits by callers change the table.
    /// </summary>
    public Dictionary<int, EffectModel> GetEffectTable()
    {
        return Table_;
    }
}
