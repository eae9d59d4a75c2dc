/*
 * Loads the drop-out table, where each tab-separated row holds an ID, a resource name and a JSON
 * column listing goods with position, rotation and scale. LoadResourceConfig receives the text
 * from DownLoadResources, while LoadConfig reads the same text from an AssetBundle and unloads the
 * bundle afterwards. Both clear the table, parse every row into a DropOutConfig with its GoodsData
 * list, and broadcast EN_CONFIG_COMPLETE. GetDropOutConfig then answers lookups by row ID.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using System.Text;
using System.Collections.Generic;


public class DropOutConfig
{
    public int nID;
    public string strResourceName = string.Empty;

    /// <summary>
    /// Built fresh for each row from the JSON column, with one GoodsData per listed item, in JSON
    /// order.
    /// </summary>
    public List<GoodsData> GoodsList;
}


public class DropOutConfigMgr : ISingleton<DropOutConfigMgr>
{
    private Dictionary<int, DropOutConfig> _table;
    public string _strAssetPath = "DropOutConfig";

    public DropOutConfigMgr()
    {
        _table = new Dictionary<int, DropOutConfig>();
    }


    public void LoadResource()
    {
        DownLoadResources.Instance().ResourcesDownload("Data/", _strAssetPath, LoadResourceConfig);
    }

    private void LoadResourceConfig(UnityEngine.Object asset, DownLoadResult reuslt)
    {
        if (asset == null || reuslt != DownLoadResult.OK)
        {
            return;
        }

        _table.Clear();

        TextAsset txt = asset as TextAsset;
        MemoryStream ms = new MemoryStream(txt.bytes);
        StreamReader sr = new StreamReader(ms, Encoding.UTF8);
        // Only one header row is skipped here, unlike the comma tables that skip two.
        sr.ReadLine();
        while (!sr.EndOfStream)
        {
            string strContent = sr.ReadLine();
            if (strContent == null || strContent == string.Empty || strContent.Length == 0)
            {
                continue;
            }

            int nIndex = 0;
            // Tabs separate the columns, so the JSON column, which contains commas, stays in one
            // field.
            string[] words = strContent.Split('\t');
            
            //解析
            DropOutConfig item = new DropOutConfig();
            
            item.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.strResourceName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);

            // LitJson maps the third column onto DropOutJson; a column that is not valid JSON
            // throws and stops the whole load before the broadcast.
            DropOutJson jsonObj = JsonMapper.ToObject<DropOutJson>(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            
            item.GoodsList = new List<GoodsData>();
            for (int i = 0; i < jsonObj.DropOutItemList.Count; i++)
            {
                DropOutItem DropOutItem = jsonObj.DropOutItemList[i];

                GoodsData resultData = new GoodsData();
                resultData.id = DropOutItem.id;
                resultData.Position = new Vector3(DropOutItem.px, DropOutItem.py, DropOutItem.pz);
                // The four numbers go straight into the Quaternion's x, y, z and w components and
                // are used as given, e.g. 0,0,0,1 for no rotation.
                resultData.Rotation = new Quaternion(DropOutItem.rx, DropOutItem.ry, DropOutItem.rz, DropOutItem.rw);
                resultData.Scale = new Vector3(DropOutItem.sx, DropOutItem.sy, DropOutItem.sz);
                item.GoodsList.Add(resultData);
            }
            jsonObj.DropOutItemList.Clear();

            // Add throws on a repeated ID, so each row ID must be unique.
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

        // The text asset is looked up inside the bundle by the same name used for the download
        // path.
        TextAsset txt = asset.LoadAsset(_strAssetPath, typeof(TextAsset)) as TextAsset;
        MemoryStream ms = new MemoryStream(txt.bytes);
        StreamReader sr = new StreamReader(ms, Encoding.UTF8);
        sr.ReadLine();
        while (!sr.EndOfStream)
        {
            string strContent = sr.ReadLine();
            if (strContent == null || strContent == string.Empty || strContent.Length == 0)
            {
                continue;
            }

            int nIndex = 0;
            string[] words = strContent.Split('\t');
            //解析
            DropOutConfig item = new DropOutConfig();

            item.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            item.strResourceName = UtilityFunction.StringIsNullOrEmpty(words[nIndex++]);

            DropOutJson jsonObj = JsonMapper.ToObject<DropOutJson>(UtilityFunction.StringIsNullOrEmpty(words[nIndex++]));
            
            item.GoodsList = new List<GoodsData>();
            for (int i = 0; i < jsonObj.DropOutItemList.Count; i++)
            {
                DropOutItem DropOutItem = jsonObj.DropOutItemList[i];

                GoodsData resultData = new GoodsData();
                resultData.id = DropOutItem.id;
                resultData.Position = new Vector3(DropOutItem.px, DropOutItem.py, DropOutItem.pz);
                resultData.Rotation = new Quaternion(DropOutItem.rx, DropOutItem.ry, DropOutItem.rz, DropOutItem.rw);
                resultData.Scale = new Vector3(DropOutItem.sx, DropOutItem.sy, DropOutItem.sz);
                item.GoodsList.Add(resultData);
            }
            jsonObj.DropOutItemList.Clear();

            _table.Add(item.nID, item);

        }
        
        // Unload comes after parsing because txt belongs to the bundle; passing true also releases
        // the loaded text asset, whose data has by then been copied into the table.
        asset.Unload(true);
        Messenger.Broadcast<System.Object>(SystemEventType.EN_CONFIG_COMPLETE, this);
    }

    /// <summary>
    /// Keys are the nID column; returns null when no row has that ID.
    /// </summary>
    public DropOutConfig GetDropOutConfig(int nLevelID)
    {
        if( _table.ContainsKey(nLevelID))
        {
            return _table[nLevelID];
        }

        return null;
    }

}
