/*
 * Reads the natural-object table, a comma-separated text asset, into NatureModel objects keyed by
 * id and answers id lookups from it. LoadResource hands LoadResourceConfig to the resource
 * downloader as its callback. That callback clears the table, parses every data row, then
 * broadcasts EN_CONFIG_COMPLETE with this instance so listeners know the table is filled.
 * LoadConfig parses the same rows out of an AssetBundle instead. All getters read the one shared
 * dictionary, so they find entries only after a successful load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using Games.LevelModule;

using UnityEngine;

/// <summary>
/// 自然物配置类
/// </summary>
public class NatureConfig : ISingleton<NatureConfig>
{
    /// <summary>
    /// Shared by both loaders and all getters; it is cleared only once an asset has arrived, so a
    /// failed load keeps the previous contents.
    /// </summary>
    private Dictionary<int, NatureModel> NatureTable_;

    /// <summary>
    /// Used both as the file name under Data/ and as the asset name looked up inside a bundle.
    /// </summary>
    private readonly string strAssetPath_ = "NatureConfig"; 

    public NatureConfig()
    {
        NatureTable_ = new Dictionary<int, NatureModel>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", strAssetPath_, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // On a missing asset or failed download the table is left as it was and no completion
        // event is sent, so listeners waiting for EN_CONFIG_COMPLETE hear nothing.
        if (asset == null || reuslt != DownLoadResult.EN_SUCESS)
        {
            Logger.e("没有找到文件" + strAssetPath_);
            return;
        }

        NatureTable_.Clear();
        TextAsset ta = asset as TextAsset;
        MemoryStream stream = new MemoryStream(ta.bytes);
        StreamReader reader = new StreamReader(stream, Encoding.UTF8);

        // The first two lines are headers and are read past unparsed; data rows begin on the third
        // line.
        reader.ReadLine();
        reader.ReadLine();

        while (!reader.EndOfStream)
        {
            string line = reader.ReadLine();
            // Blank lines are skipped, but every other line must hold at least twelve
            // comma-separated fields or indexing row throws.
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int index = 0;
            // A plain comma split with no quoting, so no field may itself contain a comma.
            string[] row = line.Split(',');

            NatureStruct nature;
            nature.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            nature.name = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            nature.prefabName = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            nature.type = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            // The flag columns are true only for the exact uppercase text TRUE; "true" or "1" give
            // false.
            nature.isDestroy = UtilityFunction.StringIsNullOrEmpty(row[index++]).Equals("TRUE");
            nature.isPickup = UtilityFunction.StringIsNullOrEmpty(row[index++]).Equals("TRUE");
            nature.isPush = UtilityFunction.StringIsNullOrEmpty(row[index++]).Equals("TRUE");
            nature.effectID = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            nature.describe = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            nature.arg1 = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            nature.arg2 = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            nature.arg3 = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));

            NatureModel model = new NatureModel(nature);
            // Add throws on a repeated id, which ends the load before the completion broadcast.
            NatureTable_.Add(model.Id, model);
        }

        Messenger.Broadcast(SystemEventType.EN_CONFIG_COMPLETE,this);      

    }

    /// <summary>
    /// 加载自然物配置表
    /// </summary>
    private void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.EN_SUCESS)
        {
            Logger.e("没有找到文件" + strAssetPath_);
            return;
        }

        NatureTable_.Clear();
        TextAsset ta = (TextAsset)asset.LoadAsset(strAssetPath_, typeof(TextAsset));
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

            NatureStruct nature;
            nature.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            nature.name = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            nature.prefabName = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            nature.type = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            nature.isDestroy = UtilityFunction.StringIsNullOrEmpty(row[index++]).Equals("TRUE");
            nature.isPickup = UtilityFunction.StringIsNullOrEmpty(row[index++]).Equals("TRUE");
            nature.isPush = UtilityFunction.StringIsNullOrEmpty(row[index++]).Equals("TRUE");
            nature.effectID = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            nature.describe = UtilityFunction.StringIsNullOrEmpty(row[index++]);
            nature.arg1 = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            nature.arg2 = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));
            nature.arg3 = int.Parse(UtilityFunction.StringIsNullOrEmpty(row[index++]));

            NatureModel model = new NatureModel(nature);
            NatureTable_.Add(model.Id, model);
        }

        // Unloading with true also frees objects loaded from the bundle; it runs only after every
        // row has been parsed.
        asset.Unload(true);
        Messenger.Broadcast(SystemEventType.EN_CONFIG_COMPLETE,this);
    }

    public Dictionary<int, NatureModel> GetNatureData()
    {
        // Returns the live dictionary, so changes made by callers alter the loaded data.
        return NatureTable_;
    }

    public NatureModel GetNatureByItemID(int natureId)
    {
        if (NatureTable_ == null)
        {
            return null;
        }
        if (NatureTable_.ContainsKey(natureId))
        {
            return NatureTable_[natureId];
        }

        // An unknown id is logged as an error and answered with null, so callers must check the
        // result.
        Logger.e("the Scene " + natureId + " is error!");

        return null;
    }
}
