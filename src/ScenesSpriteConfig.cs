/*
 * Holds fixed lists of guide sprite names, one list for Chinese and one for English, built once in
 * the constructor and handed out as they are. The two lists run in parallel: at each index, the
 * English list holds the Chinese name with Eng appended.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


/// <summary>
/// 游戏场景的各项界面配置管理
/// </summary>
public class ScenesSpriteConfig : ISingleton<ScenesSpriteConfig>
{
    private List<string> _ScenesChineseSpriteList = new List<string>();
    private List<string> _ScenesEnglishSpriteList = new List<string>();

    //构造函数
    public ScenesSpriteConfig()
    {
        // Fifteen entries, Guide04 through Guide18 in order, so the number in each name is its
        // index plus four (index 0 is Guide04).
        _ScenesChineseSpriteList.Add("Guide04");
        _ScenesChineseSpriteList.Add("Guide05");
        _ScenesChineseSpriteList.Add("Guide06");
        _ScenesChineseSpriteList.Add("Guide07");
        _ScenesChineseSpriteList.Add("Guide08");
        _ScenesChineseSpriteList.Add("Guide09");
        _ScenesChineseSpriteList.Add("Guide10");
        _ScenesChineseSpriteList.Add("Guide11");
        _ScenesChineseSpriteList.Add("Guide12");
        _ScenesChineseSpriteList.Add("Guide13");
        _ScenesChineseSpriteList.Add("Guide14");
        _ScenesChineseSpriteList.Add("Guide15");
        _ScenesChineseSpriteList.Add("Guide16");
        _ScenesChineseSpriteList.Add("Guide17");
        _ScenesChineseSpriteList.Add("Guide18");

        // Same order and count as the Chinese list, so one index selects matching names in both.
        _ScenesEnglishSpriteList.Add("Guide04Eng");
        _ScenesEnglishSpriteList.Add("Guide05Eng");
        _ScenesEnglishSpriteList.Add("Guide06Eng");
        _ScenesEnglishSpriteList.Add("Guide07Eng");
        _ScenesEnglishSpriteList.Add("Guide08Eng");
        _ScenesEnglishSpriteList.Add("Guide09Eng");
        _ScenesEnglishSpriteList.Add("Guide10Eng");
        _ScenesEnglishSpriteList.Add("Guide11Eng");
        _ScenesEnglishSpriteList.Add("Guide12Eng");
        _ScenesEnglishSpriteList.Add("Guide13Eng");
        _ScenesEnglishSpriteList.Add("Guide14Eng");
        _ScenesEnglishSpriteList.Add("Guide15Eng");
        _ScenesEnglishSpriteList.Add("Guide16Eng");
        _ScenesEnglishSpriteList.Add("Guide17Eng");
        _ScenesEnglishSpriteList.Add("Guide18Eng");
    }

    public List<string> GetChineseSpriteList()
    {
        // Returns the live list, so a caller that changes it changes it for every user of the
        // singleton.
        return _ScenesChineseSpriteList;
    }

    public List<string> GetEnglishSpriteList()
    {
        return _ScenesEnglishSpriteList;
    }
}
