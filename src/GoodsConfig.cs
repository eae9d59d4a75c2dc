/*
 * Loads the goods table from comma-separated text with two header lines and keeps one GoodsModel
 * per ID. Each row fills a GoodsStruct with name, prefab name, type, score, three yes/no flags and
 * a description, and the struct is passed to the GoodsModel constructor. LoadResourceConfig parses
 * text from DownLoadResources and LoadConfig parses text from an AssetBundle. Both log an error
 * and stop if loading failed; otherwise they clear the table, parse it and broadcast
 * EN_CONFIG_COMPLETE. GetItems and GetGoodsByItemID read the table.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using LitJson;
using System;

public class GoodsConfig : ISingleton<GoodsConfig>
{
    private Dictionary<int, GoodsModel> ItemTable_;
    /// <summary>
    /// Used both as the download name and as the asset name inside a bundle.
    /// </summary>
    readonly string strAssetPath_ = "GoodsConfig";

    public GoodsConfig()
    {
        ItemTable_ = new Dictionary<int,GoodsModel>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", strAssetPath_, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.OK)
        {
            // The error is logged, but the old table is kept and no completion event is sent.
            Logger.e("没有找到文件" + strAssetPath_);
            return;
        }

        ItemTable_.Clear();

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
            GoodsStruct item;
            // item is a local struct declared without new, so all its fields must be set before
            // GoodsModel(item); a field added to GoodsStruct needs a line here.
            item.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.name = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.prefabName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.type = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.score = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            // Only the exact text "TRUE" gives true; "true" or "True" give false.
            item.isDestroy = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Equals("TRUE");
            item.isPickup = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Equals("TRUE");
            item.isPush = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Equals("TRUE");
            item.describe = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            GoodsModel model = new GoodsModel(item);

            // A repeated ID makes Add throw and stops the load before the broadcast.
            ItemTable_.Add(model.Id, model);
        }

        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    private void LoadConfig(UnityEngine.AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.OK)
        {
            Logger.e("没有找到文件" + strAssetPath_);
            return;
        }

        ItemTable_.Clear();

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
            GoodsStruct item;
            item.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.name = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.prefabName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.type = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.score = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.isDestroy = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Equals("TRUE");
            item.isPickup = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Equals("TRUE");
            item.isPush = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Equals("TRUE");
            item.describe = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            GoodsModel model = new GoodsModel(item);

            ItemTable_.Add(model.Id, model);
        }

        // The bundle is released only after the loop, once the text has been read in full.
        asset.Unload(true);
        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<int, GoodsModel> GetItems()
    {
        return ItemTable_;
    }

    /// <summary>
    /// Logs an error and returns null for an unknown ID.
    /// </summary>
    public GoodsModel GetGoodsByItemID( int itemId )
    {
        if (ItemTable_ == null)
        {
            return null;
        }

        if (ItemTable_.ContainsKey(itemId))
            return ItemTable_[itemId];

        Logger.e("the Scene " + itemId + " is error!");
        return null;
    }
}
