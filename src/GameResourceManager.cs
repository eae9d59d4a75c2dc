/******************************************************
Description: 游戏资源管理 加载AssetBundle包
******************************************************/

using System.Collections.Generic;

/// <summary>
/// Six string-keyed caches of loaded assets, one per kind: scene objects, UI, audio, level, effects
/// and sprites. Each Add keeps the first object stored under a key and ignores later ones, each Get
/// returns null for an unknown key, and each Clear empties one cache and then calls
/// Resources.UnloadUnusedAssets.
/// </summary>
public class GameResourceManager : ISingleton<GameResourceManager>
{
    //游戏场景
    private Dictionary<string, UnityEngine.Object> ResourcesList_ = new Dictionary<string, UnityEngine.Object>();
    //界面
    private Dictionary<string, UnityEngine.Object> UIResourcesList_ = new Dictionary<string, UnityEngine.Object>();
    //音效
    private Dictionary<string, UnityEngine.Object> AudioResourcesList_ = new Dictionary<string, UnityEngine.Object>();
    //场景var
    private Dictionary<string, UnityEngine.Object> LevelResourcesList_ = new Dictionary<string, UnityEngine.Object>();
    //特效
    private Dictionary<string, UnityEngine.Object> EffectResourcesList_ = new Dictionary<string, UnityEngine.Object>();

    //图片资源
    private Dictionary<string, UnityEngine.Sprite> SpriteResourceList_ = new Dictionary<string, UnityEngine.Sprite>();

    

    public void AddAssetBundle(string key, UnityEngine.Object bundle)
    {
        // A second add under an existing key is dropped, not replaced; to swap an asset the cache
        // must be cleared first.
        if (!ResourcesList_.ContainsKey(key))
        {
            ResourcesList_.Add(key, bundle);
        }
    }


    public UnityEngine.Object GetAssetBundleObj(string key)
    {
        // An absent key yields null rather than a KeyNotFoundException, so callers must check the
        // result.
        if (ResourcesList_.ContainsKey(key))
        {
            return ResourcesList_[key];
        }

        return null;
    }

    /// <summary>
    /// 获取游戏场景对象数量
    /// </summary>
    public int GetAssetBundleCount()
    {
        return ResourcesList_.Count;
    }


    /// <summary>
    /// Dropping the references held here lets Unity's unused-asset sweep free those assets, as long
    /// as nothing else still references them; the other five caches are left intact.
    /// </summary>
    public void Clear()
    {
        ResourcesList_.Clear();

        // UnloadUnusedAssets runs asynchronously over all loaded assets, so clearing several
        // caches in a row starts one sweep per call.
        UnityEngine.Resources.UnloadUnusedAssets();
    }





    public void AddUIAssetBundle(string key, UnityEngine.Object bundle)
    {
        if (!UIResourcesList_.ContainsKey(key))
        {
            UIResourcesList_.Add(key, bundle);
        }
    }


    public UnityEngine.Object GetUIAssetBundleObj(string key)
    {
        if (UIResourcesList_.ContainsKey(key))
        {
            return UIResourcesList_[key];
        }

        return null;
    }


    public void ClearUI()
    {
        UIResourcesList_.Clear();

        UnityEngine.Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// 添加音效
    /// </summary>
    public void AddAudioResource(string name, UnityEngine.Object obj)
    {
        if (!AudioResourcesList_.ContainsKey(name))
        {
            AudioResourcesList_.Add(name, obj);
        }

    }



    public UnityEngine.Object GetAudioAssetBundleObj(string key)
    {
        if (AudioResourcesList_.ContainsKey(key))
        {
            return AudioResourcesList_[key];
        }

        return null;
    }

    public void ClearAudio()
    {
        AudioResourcesList_.Clear();

        UnityEngine.Resources.UnloadUnusedAssets();
    }


    public void AddLevelResource(string name, UnityEngine.Object obj)
    {
        if (!LevelResourcesList_.ContainsKey(name))
        {
            LevelResourcesList_.Add(name, obj);
        }
    }

    public UnityEngine.Object GetLevelResource(string key)
    {
        if (LevelResourcesList_.ContainsKey(key))
        {
            return LevelResourcesList_[key];
        }

        return null;
    }


    public void ClearLevel()
    {
        LevelResourcesList_.Clear();

        UnityEngine.Resources.UnloadUnusedAssets();
    }


    public void AddEffectResource(string name, UnityEngine.Object obj)
    {
        if (!EffectResourcesList_.ContainsKey(name))
        {
            EffectResourcesList_.Add(name, obj);
        }
    }


    public UnityEngine.Object GetEffectResource(string key)
    {
        if (EffectResourcesList_.ContainsKey(key))
        {
            return EffectResourcesList_[key];
        }

        return null;
    }


    public void ClearEffect()
    {
        EffectResourcesList_.Clear();

        UnityEngine.Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Sprites have their own typed dictionary, so GetSpriteResource returns a Sprite without a
    /// cast.
    /// </summary>
    public void AddSpriteResource(string name, UnityEngine.Sprite obj)
    {
        if (!SpriteResourceList_.ContainsKey(name))
        {
            SpriteResourceList_.Add(name, obj);
        }
    }


    public UnityEngine.Sprite GetSpriteResource(string key)
    {
        if (SpriteResourceList_.ContainsKey(key))
        {
            return SpriteResourceList_[key];
        }

        return null;
    }


    /// <summary>
    /// Same pattern as the other Clear methods, limited to sprites.
    /// </summary>
    public void ClearSprite()
    {
        SpriteResourceList_.Clear();

        UnityEngine.Resources.UnloadUnusedAssets();
    }
}
