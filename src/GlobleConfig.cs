/*
 * Collects fixed asset folder paths, UI layer names and file-path prefixes in one place; every
 * path ends with a slash so a file name can be appended directly, and the static prefixes are
 * built once from Unity's application directories when the class is first initialized.
 */
using UnityEngine;

public class GlobleConfig {

    public const string PATH_EDITOR_ROOT = "Assets/client_resources/editor_data/";

    /// for UI layer
    public const string LAYER_UI = "UI";
    public const string LAYER_UI_HIGH = "UIHigh";

    /// Prefab资源路径规则
	public const string PREFABS_UI_PATH 		= "Prefabs/UI/";
    public const string PREFABS_LEVEL_PATH     = "Prefabs/Level/";
    public const string PREFABS_EFFECT_PATH    = "Prefabs/Effect/";
	public const string PREFABS_ENEMY_PATH		= "Prefabs/AI/Enemy/";
    public const string PREFABS_GOODS_PATH = "Prefabs/AI/Goods/";
    public const string PREFABS_NATURE_PATH = "Prefabs/AI/Nature/";
    public const string PREFABS_HERO_PATH         = "Prefabs/Hero/";

    /// 配置文件
    public const string CONFIG_PATH = "Data/";

    /// 声音资源
    public const string SOUND_PATH = "Sound/";

    public const string SPRITE_CHINESE = "Texture/Scenes/Chinese/";
    public const string SPRITE_ENGLISH = "Texture/Scenes/English/";

    /// android Later 数据路径前缀 /data/data/com.... 需要使用WWW
    public readonly static string LATER_RES_PATH_PRFIX = "file://" + Application.persistentDataPath + "/";

    /// android 编译过后的资源路径前缀 jar:file//
    public readonly static string RES_PATH_PRFIX = "jar:file://" + Application.dataPath + "!/assets/";

    /// <summary>
    /// Unlike the readonly prefixes above, this field can be reassigned at runtime; it starts as
    /// the Data folder under Application.dataPath.
    /// </summary>
    public static string GAME_DATA_REFILE = Application.dataPath + "/Data/";
}
