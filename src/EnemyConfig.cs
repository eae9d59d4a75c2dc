/*
 * Loads the enemy table from comma-separated text with two header lines and keeps one EnemyModel
 * per ID. Each row fills an EnemyStruct with name, prefab, type, damage, blood, speed, score and
 * description, plus a map from OperationStateCode to an int built from the tenth column. The
 * struct is then passed to the EnemyModel constructor. LoadResourceConfig takes the text from
 * DownLoadResources and LoadConfig from an AssetBundle; both clear the table first and end with
 * EN_CONFIG_COMPLETE, and GetEnemyByItemID serves lookups.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using System.Text;
using System.Collections.Generic;
using GALNELOR;

public class EnemyConfig : ISingleton<EnemyConfig>
{
    /// <summary>
    /// Keyed by model.Id and rebuilt from empty on every successful load.
    /// </summary>
    private Dictionary<int, EnemyModel> Table_;
    public string strAssetPath_ = "EnemyConfig";

    public EnemyConfig()
    {
        Table_ = new Dictionary<int, EnemyModel>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", strAssetPath_, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.OK)
        {
            // On failure the old table stays and nothing is broadcast.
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
            EnemyStruct item;
            // item is declared without new, so every field of the struct must be assigned before
            // it is passed to EnemyModel(item); a new field left unset here stops the build.
            item.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.name = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.prefabName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.type = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.damage = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.blood = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            // speed is parsed as an int, so a decimal value in that column throws.
            item.speed = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.score = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.describe = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            Dictionary<OperationStateCode, int> dic = new Dictionary<OperationStateCode, int>();
            // The tenth column holds code:value pairs joined by '&'; for example "2:101&5:102"
            // yields {2→101, 5→102}.
            string[] splits = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Split('&');
            for (int i = 0; i < splits.Length; i++)
            {
                string[] splitValues = splits[i].Split(':');
                // Pieces without exactly one colon, such as an empty piece, are skipped rather
                // than rejected.
                if (splitValues.Length == 2)
                {
                    // The number is cast to OperationStateCode without a range check, so a value
                    // the enum does not define is stored as is.
                    OperationStateCode code = (OperationStateCode)(int.Parse(splitValues[0]));
                    // A repeated code in one row makes Add throw.
                    dic.Add(code, int.Parse(splitValues[1]));
                }
            }
            item.effectFXs = dic;
            EnemyModel model = new EnemyModel(item);

            // A repeated enemy ID throws here and leaves the table partly filled, with no
            // broadcast.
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

        // The bundle path reads the same layout; the bundle is unloaded only after every row has
        // been parsed.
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
            EnemyStruct item;
            item.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.name = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.prefabName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            item.type = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.damage = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.blood = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.speed = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.score = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.describe = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);
            Dictionary<OperationStateCode, int> dic = new Dictionary<OperationStateCode, int>();
            string[] splits = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]).Split('&');
            for (int i = 0; i < splits.Length; i++)
            {
                string[] splitValues = splits[i].Split(':');
                if (splitValues.Length == 2)
                {
                    OperationStateCode code = (OperationStateCode)(int.Parse(splitValues[0]));
                    dic.Add(code, int.Parse(splitValues[1]));
                }
            }
            item.effectFXs = dic;
            EnemyModel model = new EnemyModel(item);

            Table_.Add(model.Id, model);
        }

        asset.Unload(true);
        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Returns null and logs a warning when the ID is not in the table.
    /// </summary>
    public EnemyModel GetEnemyByItemID(int itemId)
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
}
