/*
 * Loads the sound table (comma-separated, two header lines; columns id and clip name) into
 * SoundModel rows keyed by id. GameControl.InitSound loads each clip from Resources/Sound/ by its
 * name once all tables are in. Broadcasts EN_CONFIG_COMPLETE with this manager when done.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class SoundConfig : ISingleton<SoundConfig>
{
    Dictionary<int, SoundModel> _table;
    public String _strAssetPath = "SoundConfig";

    public SoundConfig()
    {
        _table = new Dictionary<int, SoundModel>();
    }

    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // A failed download leaves the table unchanged and sends no broadcast.
        if (asset == null || reuslt != DownLoadResult.EN_DOWNLOAD_SUCCESS)
            return;
        _table.Clear();
        TextAsset text = asset as TextAsset;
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
            string[] strs = line.Split(',');
            SoundModel model = new SoundModel();
            model.Id = int.Parse(UtilityFunction.StringIsNullOrEmpty(strs[i++]));
            model.PrefabName = UtilityFunction.StringIsNullOrEmpty(strs[i++]);
            // A repeated id makes Add throw, which stops the load before the broadcast.
            _table.Add(model.Id, model);
        }
        Messenger.Broadcast<object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Returns the live dictionary, keyed by sound id.
    /// </summary>
    public Dictionary<int, SoundModel> GetSoundTable()
    {
        return _table;
    }
}
