/*
 * Loads album rows from a comma-separated text asset into a table keyed by album id and answers
 * lookups from it. LoadResource asks the downloader for the asset and hands it to
 * LoadResourceConfig, which clears the table, skips two header lines, parses id and piece count
 * from the first two fields of each non-empty line, then broadcasts EN_CONFIG_COMPLETE with this
 * manager. LoadConfig does the same parse from an asset bundle and then unloads the bundle.
 * Queries made before the broadcast see an empty table.
 */
using System.Collections.Generic;
using System;             //Math, DateTime ...
using System.Linq;        //排序 OrderBy, Last, Take...
using System.Text;        //Stringbuilder
using System.IO;

public class AlbumConfig
{
    public int nID;
    public int nPiece;
}

public class AlbumConfigMgr : ISingleton<AlbumConfigMgr>
{
    /// <summary>
    /// Keyed by album id; created in the constructor and refilled on each successful load.
    /// </summary>
    Dictionary<int, AlbumConfig> _table;
    public string _strAssetPath = "AlbumConfig";
    //-----------------------------------------------------------------
    public AlbumConfigMgr()
    {
        _table = new Dictionary<int, AlbumConfig>();
    }
    //-----------------------------------------------------------------
    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }
    //-----------------------------------------------------------------
    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        // A failed or null download returns early, keeping the previous table and sending no
        // completion event.
        if (asset == null || reuslt != DownLoadResult.DLR_SUCCESS)
        {
            return;
        }
        _table.Clear();
        UnityEngine.TextAsset textAsset = (UnityEngine.TextAsset)asset;
        MemoryStream mst = new MemoryStream(textAsset.bytes);
        StreamReader sr = new StreamReader(mst, Encoding.UTF8);
        // The first two lines are headers and are discarded unread.
        sr.ReadLine();
        sr.ReadLine();
        while (!sr.EndOfStream)
        {
            string strLine = sr.ReadLine();
            if (strLine == null || strLine == string.Empty || strLine.Length == 0)
                continue;
            int nIndex = 0;
            // Only fields 0 and 1 are read, so extra columns are ignored; for the line "3,12",
            // album 3 gets 12 pieces.
            string[] strsplits = strLine.Split(',');
            AlbumConfig data = new AlbumConfig();
            data.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strsplits[nIndex++]));
            data.nPiece = int.Parse(UtilityFunction.StringIsNullOrEmpty(strsplits[nIndex++]));
            // Add throws on a repeated id, which stops the load before the broadcast.
            _table.Add(data.nID, data);
        }
        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    //-----------------------------------------------------------------
    void LoadConfig(UnityEngine.AssetBundle asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.DLR_SUCCESS)
            return;
        {
            _table.Clear();
        }
        UnityEngine.TextAsset textAsset = asset.LoadAsset(_strAssetPath, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
        MemoryStream mst = new MemoryStream(textAsset.bytes);
        StreamReader sr = new StreamReader(mst, Encoding.UTF8);
        sr.ReadLine();
        sr.ReadLine();
        while (!sr.EndOfStream)
        {
            string strLine = sr.ReadLine();
            if (strLine == null || strLine == string.Empty || strLine.Length == 0)
                continue;
            int nIndex = 0;
            string[] strsplits = strLine.Split(',');
            AlbumConfig data = new AlbumConfig();
            data.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strsplits[nIndex++]));
            data.nPiece = int.Parse(UtilityFunction.StringIsNullOrEmpty(strsplits[nIndex++]));
            _table.Add(data.nID, data);
        }
        // Unloading with true also releases objects loaded from the bundle, after parsing has
        // finished with the text.
        asset.Unload(true);
        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }
    //-----------------------------------------------------------------
    public int GetAlbumPiece(int nID)
    {
        if (_table.ContainsKey(nID))
        {
            return _table[nID].nPiece;
        }
        // Unknown ids report zero pieces rather than throwing.
        return 0;
    }
    //-----------------------------------------------------------------
    public int GetAlbumCount()
    {
        return _table.Count;
    }
}
