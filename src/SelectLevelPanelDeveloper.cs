/*
 * Editor helper for laying out level paths. LoadListLevelPoints reads the SelectLevelConfig CSV
 * from Resources, instantiates an Item for each level of the chosen chapter at its configured
 * position, and records the items per chapter in _LevelItems; items already shown are parked under
 * ItemHideParent first. SaveLevelPathData walks every recorded item, has each child
 * InversePosition convert its DOTween waypoints into parent-local space, and writes one JSON line
 * per level to LevelLineConfig.txt under Application.dataPath. For the chapter loaded last, it
 * also places itemPoint markers at each saved point. Clear destroys all three hierarchies and
 * forgets the recorded chapters.
 */
using LitJson;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 内网关卡编辑面板
/// </summary>
public class SelectLevelPanelDeveloper : MonoBehaviour
{
    public GameObject Item;
    public GameObject ItemParent;
    public GameObject ItemHideParent;
    public GameObject itemPoint;
    public GameObject itemPointParent;
    public int nChapterID;
    /// <summary>
    /// Maps chapter ID to a map of level ID to item. Reloading a chapter replaces its inner map.
    /// Other chapters stay recorded after moveItem hides their items, so SaveLevelPathData still
    /// exports them.
    /// </summary>
    private Dictionary<int, Dictionary<int, GameObject>> _LevelItems = new Dictionary<int, Dictionary<int, GameObject>>();

    /// <summary>
    /// 加载列表上节点
    /// </summary>
    /// <param name="nChapterId"></param>
    public void LoadListLevelPoints(int nChapterId)
    {
        nChapterID = nChapterId;
        // Parks the current items under ItemHideParent before the new chapter's items are built.
        moveItem();
        Dictionary<int, GameObject> dicPoint = new Dictionary<int, GameObject>();
        UnityEngine.Object oSelectLevelConfig = Resources.Load("Data/" + "SelectLevelConfig");
        TextAsset textAssetSelectLevelConfig = (TextAsset)oSelectLevelConfig;
        MemoryStream msSelectLevelConfig = new MemoryStream(textAssetSelectLevelConfig.bytes);
        StreamReader srSelectLevelConfig = new StreamReader(msSelectLevelConfig, Encoding.UTF8);
        // The first two lines are skipped as headers. Each other non-empty line is split on commas
        // into seven fields in fixed order: ID, chapter ID, number label, type, X, Y and star
        // count. A line with fewer than seven fields throws an IndexOutOfRangeException.
        srSelectLevelConfig.ReadLine();
        srSelectLevelConfig.ReadLine();
        while (!srSelectLevelConfig.EndOfStream)
        {
            string strLineCopy = srSelectLevelConfig.ReadLine();
            if (strLineCopy == null || strLineCopy == string.Empty || strLineCopy.Length == 0)
            {
                continue;
            }

            int nIndex = 0;
            string[] strArrayCopy = strLineCopy.Split(',');

            // 关卡配置表
            SelectLevelConfig selectLevelConfig = new SelectLevelConfig();
            selectLevelConfig.nID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strArrayCopy[nIndex++]));
            selectLevelConfig.nCID = int.Parse(UtilityFunction.StringIsNullOrEmpty(strArrayCopy[nIndex++]));
            selectLevelConfig.strNum = UtilityFunction.StringIsNullOrEmpty(strArrayCopy[nIndex++]);
            selectLevelConfig.eType = (LevelType)(int.Parse(UtilityFunction.StringIsNullOrEmpty(strArrayCopy[nIndex++])));
            selectLevelConfig.nPosX = int.Parse(UtilityFunction.StringIsNullOrEmpty(strArrayCopy[nIndex++]));
            selectLevelConfig.nPosY = int.Parse(UtilityFunction.StringIsNullOrEmpty(strArrayCopy[nIndex++]));
            selectLevelConfig.nStarNum = int.Parse(UtilityFunction.StringIsNullOrEmpty(strArrayCopy[nIndex++]));
            // Only levels of the requested chapter get an item. A repeated level ID overwrites the
            // earlier map entry, but both items stay in the scene.
            if (selectLevelConfig.nCID == nChapterId)
            {
                GameObject newItem = Instantiate(Item);
                // Assigning parent keeps the world position, so localPosition is set afterwards to
                // place the item at the config's X/Y under ItemParent.
                newItem.transform.parent = ItemParent.transform;
                newItem.transform.localPosition = new Vector3(selectLevelConfig.nPosX, selectLevelConfig.nPosY);
                newItem.transform.FindChild("labLevel").GetComponent<UILabel>().text = selectLevelConfig.nID.ToString();
                newItem.SetActive(true);
                dicPoint[selectLevelConfig.nID] = newItem;
            }
        }
        if (!_LevelItems.ContainsKey(nChapterId))
        {
            _LevelItems.Add(nChapterId, dicPoint);
        }
        else
        {
            _LevelItems[nChapterId] = dicPoint;
        }
        Debug.Log("章节列表长度" + _LevelItems.Count);
    }

    /// <summary>
    /// 将线点绘制在界面上
    /// </summary>
    public void GetLevelPathData()
    {
    }

    /// <summary>
    /// 清空所有数据和已经绘制的点
    /// </summary>
    public void Clear()
    {
        _LevelItems.Clear();

        // DestroyImmediate removes the child at once, so index 0 always points to the next
        // remaining child and childCount drops to 0.
        while (ItemParent.transform.childCount != 0)
        {
            Transform childgo = ItemParent.transform.GetChild(0);
            GameObject.DestroyImmediate(childgo.gameObject);
        }
        while (ItemHideParent.transform.childCount != 0)
        {
            Transform childgo = ItemHideParent.transform.GetChild(0);
            GameObject.DestroyImmediate(childgo.gameObject);
        }
        while (itemPointParent.transform.childCount != 0)
        {
            Transform childgo = itemPointParent.transform.GetChild(0);
            GameObject.DestroyImmediate(childgo.gameObject);
        }
    }

    public void moveItem()
    {
        while (ItemParent.transform.childCount != 0)
        {
            Transform childgo = ItemParent.transform.GetChild(0);
            // Reparenting takes the child out of ItemParent, so childCount falls and the loop ends
            // once every child has moved.
            childgo.transform.parent = ItemHideParent.transform;
            childgo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 保存当前关卡中所有数据
    /// </summary>
    public void SaveLevelPathData()
    {
        Dictionary<int, List<LevelPathItemInfo>> _listLevelItemData = new Dictionary<int, List<LevelPathItemInfo>>();
        // Old markers are cleared so that only this save's markers remain.
        while (itemPointParent.transform.childCount != 0)
        {
            GameObject.DestroyImmediate(itemPointParent.transform.GetChild(0).gameObject);
        }
        foreach (KeyValuePair<int, Dictionary<int, GameObject>> kvpLevelItem in _LevelItems)
        {
            Dictionary<int, GameObject> dicLevelPath = kvpLevelItem.Value;
            foreach (KeyValuePair<int, GameObject> kpLevelPath in dicLevelPath)
            {
                List<LevelPathItemInfo> levelItemInfoList = new List<LevelPathItemInfo>();
                InversePosition[] pathps = kpLevelPath.Value.transform.GetComponentsInChildren<InversePosition>();
                foreach (InversePosition inverPath in pathps)
                {
                    // Inverse refreshes vecPos only outside play mode; in play mode the positions
                    // stored earlier are what gets exported.
                    inverPath.Inverse();
                }
                for (int i = 0; i < pathps.Length; i++)
                {
                    // Points from all paths under one level item are joined into one list, and
                    // each point is tagged with the nType of its path object's
                    // SelectLevelPanelDeveloperType.
                    List<Vector3> path = new List<Vector3>(pathps[i].vecPos);
                    SelectLevelPanelDeveloperType pathType = pathps[i].transform.GetComponent<SelectLevelPanelDeveloperType>();
                    for (int j = 0; j < path.Count; j++)
                    {
                        LevelPathItemInfo levelItemInfo = new LevelPathItemInfo();
                        levelItemInfo.px = path[j].x;
                        levelItemInfo.py = path[j].y;
                        levelItemInfo.pz = path[j].z;
                        levelItemInfo.type = pathType.nType;
                        levelItemInfoList.Add(levelItemInfo);
                        // Markers are drawn only for the chapter loaded last; the local
                        // coordinates become the marker's local position, with z set to 0.
                        if (nChapterID == kvpLevelItem.Key)
                        {
                            GameObject newItem = Instantiate(itemPoint);
                            Debug.Log("点位置X" + levelItemInfo.px + "点位置Y" + levelItemInfo.py);
                            newItem.transform.parent = itemPointParent.transform;
                            newItem.transform.localPosition = new Vector3(levelItemInfo.px, levelItemInfo.py, 0);
                            newItem.SetActive(true);
                        }
                    }
                }
                _listLevelItemData[kpLevelPath.Key] = levelItemInfoList;
            }
        }
        // The file is deleted and rewritten from scratch on every save.
        string strSavePath = Application.dataPath + "/LevelLineConfig.txt";
        if (File.Exists(strSavePath))
        {
            File.Delete(strSavePath);
        }
        FileStream fs = new FileStream(strSavePath, FileMode.OpenOrCreate);
        string strLevelList = string.Empty;
        foreach (KeyValuePair<int, List<LevelPathItemInfo>> kp in _listLevelItemData)
        {
            Debug.Log(kp.Key + "关卡列表" + JsonMapper.ToJson(kp.Value));
            // Each level becomes one line such as {"12":"[...]"}. The point list is serialized to
            // a JSON string first and then written as a string value, so it appears quoted and
            // escaped inside the outer object.
            JsonWriter js = new JsonWriter();
            js.WriteObjectStart();
            js.WritePropertyName(kp.Key.ToString());
            js.Write(JsonMapper.ToJson(kp.Value));
            js.WriteObjectEnd();
            strLevelList += js.ToString();
            strLevelList += "\r\n";
        }
        if (fs != null)
        {
            fs.Seek(0, SeekOrigin.Begin);
            // Encoding.Default is the platform's default encoding, unlike the UTF-8 used to read
            // the config.
            byte[] data = System.Text.Encoding.Default.GetBytes(strLevelList);
            fs.Write(data, 0, data.Length);
        }
        fs.Close();
    }

    public void ClearList()
    {
    }
}

/// <summary>
/// One exported path point: its parent-local coordinates plus the path type.
/// </summary>
public class LevelPathItemInfo
{
    public float px;
    public float py;
    public float pz;
    public int type;
}
