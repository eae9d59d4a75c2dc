/*
 * Builds HeroModel objects from a comma-separated hero table and serves them by hero ID.
 * LoadResource requests the asset under Data/ with LoadResourceConfig as the callback. Each row
 * becomes a HeroStruct, including a map of operation state codes to effect numbers, which is
 * wrapped in a HeroModel and stored by its Id. LoadConfig parses the same format from an
 * AssetBundle. Both finish by broadcasting EN_CONFIG_COMPLETE with this instance, and
 * GetHeroByItemID only finds heroes after that.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using GALNELOR;

public class HeroConfig : ISingleton<HeroConfig>
{
    Dictionary<int, HeroModel> Table_;
    /// <summary>
    /// Asset name for the download, replaced in the constructor by a localized string when the
    /// language is English.
    /// </summary>
    public String strAssetPath_ = "HeroConfig";
    public HeroConfig()
    {
        Table_ = new Dictionary<int, HeroModel>();
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English)
        {
            strAssetPath_ = ISingleton<LocalizationMgr>.Instance().GetString("HeroConfig");
        }
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", strAssetPath_, LoadResourceConfig);
    }

    void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // A failed download leaves the table as it was and sends no completion broadcast.
        if (asset == null || reuslt != DownLoadResult.EN_DOWNLOAD_SUCCESS)
            return;
        Table_.Clear();
        TextAsset text = asset as TextAsset;
        MemoryStream sm = new MemoryStream(text.bytes);
        StreamReader sr = new StreamReader(sm, System.Text.Encoding.UTF8);
        // Skips the two header lines.
        sr.ReadLine();
        sr.ReadLine();

        while (!sr.EndOfStream)
        {
            string line = sr.ReadLine();
            if (line == null || line == string.Empty || line.Length == 0)
                continue;
            int i = 0;
            // Eleven columns are read in order: ID, name, prefab name, attack mode, speciality,
            // speed, jump, three skill IDs and the effect list. A row with fewer columns throws
            // IndexOutOfRangeException.
            string[] strs = line.Split(new char[] { ',' });
            HeroStruct hero;
            hero.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            hero.name = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            hero.prefabName = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            // Attack mode and speciality are cast from their integer codes without range checks,
            // so an unknown number becomes an unnamed enum value.
            hero.attackMode = (HeroAttackMode)int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            hero.speciality = (HeroSpeciality)int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            hero.speed = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            hero.jump = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            hero.skill_1 = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            hero.skill_2 = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            hero.skill_3 = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            Dictionary<OperationStateCode, int> dictEffectFXs = new Dictionary<OperationStateCode, int>();
            // The effect column holds pairs joined by &, each pair written as code:number. For
            // example 3:20&7:45 maps code 3 to 20 and code 7 to 45.
            string[] strEffectFXArray = UtilityFunction.StringIsNullOrEmpty(strs[i++]).Split('&');
            for (int j = 0; j < strEffectFXArray.Length; j++)
            {
                string[] strKeyPairStr = strEffectFXArray[j].Split(':');
                // Fragments without exactly one colon, such as an empty string or 3:20:1, are
                // skipped. A code repeated within one row makes Dictionary.Add throw.
                if (strKeyPairStr.Length == 2)
                {
                    OperationStateCode stateCode = (OperationStateCode)(int.Parse(strKeyPairStr[0]));
                    dictEffectFXs.Add(stateCode, (int.Parse(strKeyPairStr[1])));
                }
            }
            hero.effectFXs = dictEffectFXs;
            HeroModel config = new HeroModel(hero);
            // Rows are keyed by the model's Id, so a repeated key throws and the parse stops
            // before the broadcast.
            Table_.Add(config.Id, config);
        }
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    void LoadConfig(AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.EN_DOWNLOAD_SUCCESS)
            return;
        Table_.Clear();
        TextAsset text = asset.LoadAsset(strAssetPath_, typeof(TextAsset)) as TextAsset;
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
            HeroStruct hero;
            hero.id = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            hero.name = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            hero.prefabName = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            hero.attackMode = (HeroAttackMode)int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            hero.speciality = (HeroSpeciality)int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            hero.speed = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            hero.jump = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            hero.skill_1 = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            hero.skill_2 = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            hero.skill_3 = (int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++])));
            Dictionary<OperationStateCode, int> dictEffectFXs = new Dictionary<OperationStateCode, int>();
            string[] strEffectFXArray = UtilityFunction.StringIsNullOrEmpty(strs[i++]).Split('&');
            for (int j = 0; j < strEffectFXArray.Length; j++)
            {
                string[] strKeyPairStr = strEffectFXArray[j].Split(':');
                if (strKeyPairStr.Length == 2)
                {
                    OperationStateCode stateCode = (OperationStateCode)(int.Parse(strKeyPairStr[0]));
                    dictEffectFXs.Add(stateCode, (int.Parse(strKeyPairStr[1])));
                }
            }
            hero.effectFXs = dictEffectFXs;
            HeroModel config = new HeroModel(hero);
            Table_.Add(config.Id, config);
        }
        // Unloading with true destroys the text asset too, so it runs only after every row has
        // been read.
        asset.Unload(true);
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    public HeroModel GetHeroByItemID(int itemId)
    {
        if (Table_ == null)
            return null;

        if (Table_.ContainsKey(itemId))
        {
            return Table_[itemId];
        }
        else
        {
            // An unknown ID logs a warning and returns null.
            Logger.w("the Model" + itemId + " is error!");
            return null;
        }
    }
}
