/*
 * Runs the lifecycle of a playable level or an instance in a Unity 2D game. It builds a transform
 * hierarchy under the scene's "GameRoot" and collects the ids of enemies, goods, drop-outs, nature
 * objects, heroes and effects that the chosen SceneModel needs. It then loads their prefabs,
 * spawns the runtime objects and registers them with GameObjectManager. Loading is a callback
 * chain (scene, enemy, goods, drop-out, nature, then effects and heroes), taken either from asset
 * bundles (methods without the Res suffix) or from Resources folders (Res methods), and each list
 * is walked by a counter that starts at -1. The public Load*, Restart and ReturnLevel methods set
 * SceneData and bInstance before anything else runs, because every later step reads them, and
 * ClearData and EndGame tear it all down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameControl : ISingleton<GameControl>
{
    /// <summary>
    /// Parents for spawned content, made by InitRoot: LevelRoot sits under SceneRoot at local z 50
    /// and holds EnemyRoot, GoodsRoot and NatureRoot, while HeroRoot hangs directly under
    /// SceneRoot, so destroying LevelRoot leaves HeroRoot in place.
    /// </summary>
    public Transform SceneRoot;
    public Transform LevelRoot;
    public Transform EnemyRoot;
    public Transform GoodsRoot;
    public Transform NatureRoot;
    public Transform HeroRoot;

    /// <summary>
    /// Model of the level or instance being built; every Init* data and spawn method reads its id
    /// and lists, so it must be assigned before InitGame, InitTrail or InitInstance runs.
    /// </summary>
    public SceneModel SceneData;
    public BoxCollider2D LevelBounds;
    /// <summary>
    /// Limits keyed by scene id; GetLevelBounds returns null for an id with no entry.
    /// </summary>
    public Dictionary<int, LevelLimits> LevelBoundsDict = new Dictionary<int, LevelLimits>();

    /// <summary>
    /// True while an instance is loaded. It ends the loading chain at the nature step, makes
    /// InitScene build an InstanceObject, makes the spawners record their objects for
    /// ReleaseInstance, and picks the start point used by ResetHeroPos.
    /// </summary>
    public bool bInstance = false;
    /// <summary>
    /// Taken from the InstanceConfig in LoadInstance; ReturnLevel sets it back to kNone.
    /// </summary>
    public InstanceType eCurrInstanceType;
    /// <summary>
    /// GameManager component added to SceneRoot once loading finishes; ClearData destroys it.
    /// </summary>
    private GameManager Manager_;

    #region Resources
    /// <summary>
    /// The enemy, goods, drop-out and nature lists hold distinct ids, while the hero and effect
    /// lists are appended as given. A loader's counter is the index of the entry being loaded. It
    /// starts at -1 and each step increments before testing, so the first step reads index 0, and
    /// the step that reaches Count moves on to the next stage. A list of 2 ids takes three steps:
    /// 0, 1, then 2, which ends the stage.
    /// </summary>
    private List<int> HeroResourceList_ = new List<int>();
    private int HeroResourceCount = -1;

    private List<int> EnemyResourceList_ = new List<int>();
    private int EnemyResourceCount = -1;

    private List<int> GoodsResourceList_ = new List<int>();
    private int GoodsResourceCount = -1;

    private List<int> NatureResourceList_ = new List<int>();
    private int NatureResourceCount = -1;

    private List<int> EffectResourceList_ = new List<int>();
    private int EffectResourceCount = -1;

    private List<int> SoundResourceList_ = new List<int>();
    private int SoundResourceCount = -1;

    /// <summary>
    /// Drop-out ids come from the DropOutConfig of the current scene and are rebuilt by
    /// InitDropOutData, which InitInstance calls.
    /// </summary>
    private List<int> DropOutResourceList_ = new List<int>();
    private int DropOutResourceCount = -1;
    #endregion

    #region Instance
    /// <summary>
    /// Objects spawned while bInstance is true, kept so ReleaseInstance can destroy the instance's
    /// content and leave the level's own objects alone.
    /// </summary>
    private List<BaseObject> EnemyBaseObjectList_ = new List<BaseObject>();
    private List<BaseObject> GoodsBaseObjectList_ = new List<BaseObject>();
    private List<BaseObject> NatureBaseObjectList_ = new List<BaseObject>();
    /// <summary>
    /// Offset for instance content: InitScene places the instance prefab here and ResetHeroPos adds
    /// it to the instance start point, keeping instance content 20000 units above the level's
    /// coordinates.
    /// </summary>
    public Vector3 v3Delta = new Vector3(0, 20000, 0);
    /// <summary>
    /// Instance start point for the hero; ResetHeroPos uses only its x and y.
    /// </summary>
    public Vector3 v3InstanceStartPoint = Vector3.zero;
    /// <summary>
    /// Id of the current instance, overwritten by LoadInstance.
    /// </summary>
    private int _nCurrInstanceID = 101;
    /// <summary>
    /// Instance scene object from InitScene, destroyed and set to null by ReleaseInstance; boLevel_
    /// holds the level's SceneObject.
    /// </summary>
    private BaseObject boInstance_;
    private BaseObject boLevel_;
    #endregion

    /// <summary>
    /// Hero local position captured by InitInstance on entering an instance; ResetHeroPos restores
    /// it once bInstance is false, so leaving the instance returns the hero to where it entered.
    /// </summary>
    private Vector3 v3LevelStartPoint = Vector3.zero;

    public GameControl()
    {
        // Builds the root hierarchy as soon as the singleton is created, so the roots exist before
        // any level loads.
        InitRoot();
    }

    private void InitRoot()
    {
        // This guard tests only LevelRoot and stops a second call from creating duplicate roots.
        if (LevelRoot != null)
        {
            return;
        }

        // GameObject.Find returns null when no active object named "GameRoot" exists, and the
        // transform access would then throw, so that object must be in the scene before
        // GameControl is first used.
        SceneRoot = GameObject.Find("GameRoot").transform;

        GameObject goLevel = new GameObject("LevelRoot");
        goLevel.transform.parent = SceneRoot.transform;
        // Pushes the level content 50 units along z relative to GameRoot, while HeroRoot stays at
        // local z 0.
        goLevel.transform.localPosition = new Vector3(0, 0, 50);
        LevelRoot = goLevel.transform;

        GameObject goEnemy = new GameObject("EnemyRoot");
        goEnemy.transform.parent = LevelRoot.transform;
        goEnemy.transform.localPosition = Vector3.zero;
        EnemyRoot = goEnemy.transform;

        GameObject goGoods = new GameObject("GoodsRoot");
        goGoods.transform.parent = LevelRoot.transform;
        goGoods.transform.localPosition = Vector3.zero;
        GoodsRoot = goGoods.transform;

        GameObject goNature = new GameObject("NatureRoot");
        goNature.transform.parent = LevelRoot.transform;
        goNature.transform.localPosition = Vector3.zero;
        NatureRoot = goNature.transform;

        GameObject goHero = new GameObject("HeroRoot");
        goHero.transform.parent = SceneRoot.transform;
        goHero.transform.localPosition = Vector3.zero;
        HeroRoot = goHero.transform;

        // Requests the EffectManager singleton so it is in place before any level loads.
        InitSingleton();
    }

    private void InitSingleton()
    {
        GALNELOR.MonoSingleton<GALNELOR.EffectManager>.GetSingleton();
    }

    #region Init Level

    public void InitInstance()
    {
        // Records where the hero stands in the level before the instance is built, so ResetHeroPos
        // can return it there. This needs a live Hero in GameDataManager, so an instance can only
        // be entered from a loaded level.
        v3LevelStartPoint = ISingleton<GameDataManager>.Instance().Hero.Obj.transform.localPosition;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Initialize();

        // Unlike InitGame, this path builds the drop-out list but no hero or effect list. It
        // enters the asset-bundle chain at the enemy step without loading a scene prefab in the
        // chain, and the chain stops after nature because bInstance is true.
        InitEnemyData();
        InitGoodsData();
        InitDropOutData();
        InitNatureData();
        InitInstanceResource();
    }

    public void InitTrail()
    {
        // Trial levels reset the newbie guide, always disable the change button and then collect
        // the same lists as InitGame. InitHeroData supplies the trial roster because it checks for
        // level ids 2001 to 2003.
        ISingleton<NewbieGuidePanelMgr>.Instance().ResetNewbieGuide();
        ISingleton<SystemBattleDataManager>.Instance().EnableChangeBtn = false;
        this.InitEnemyData();
        this.InitGoodsData();
        this.InitNatureData();
        this.InitHeroData();
        this.InitEffectData();
        this.InitGameResource();
    }

    public void InitGame()
    {
        ISingleton<NewbieGuidePanelMgr>.Instance().ResetNewbieGuide();
        // The change button is enabled only for scene ids above 3: id 3 gives false, id 4 gives
        // true.
        ISingleton<SystemBattleDataManager>.Instance().EnableChangeBtn = SceneData.id > 3;
        // The data lists must be filled before InitGameResource, because its loaders walk them by
        // index.
        this.InitEnemyData();
        this.InitGoodsData();
        this.InitNatureData();
        this.InitHeroData();
        this.InitEffectData();
        this.InitGameResource();
    }

    public void InitGameResource()
    {
        // With no asset bundles registered in GameResourceManager, loading runs the Resources
        // chain starting at InitSceneResourceRes. Otherwise the scene is spawned at once, with no
        // download step.
        if (ISingleton<GameResourceManager>.Instance().GetAssetBundleCount() <= 0)
        {
            InitSceneResourceRes();
        }
        else
        {
            // The camera goes first, then scene, enemies, goods, nature and heroes. GameManager is
            // added only after every object is spawned, and LoadCompleted then reports completion
            // to LoadingPanelMgr.
            this.InitCamera();
            this.InitScene();
            this.InitEnemy();
            this.InitGoods();
            this.InitNature();
            this.InitHero();
            Manager_ = SceneRoot.gameObject.AddComponent<GameManager>();
            ISingleton<LoadingPanelMgr>.Instance().LoadCompleted(null);
        }
    }

    public void Reset()
    {
        // Calls Reset on the EnemyObject and NatureObject behind each child of EnemyRoot and
        // NatureRoot; goods and heroes are not touched. Each child must map to an object, because
        // a null lookup result would throw on Reset.
        for (int i = 0; i < EnemyRoot.transform.childCount; i++)
        {
            GameObject go = EnemyRoot.GetChild(i).gameObject;
            EnemyObject ebo = ISingleton<GameObjectManager>.Instance().GetEnemyObject(go);
            ebo.Reset();
        }

        for (int i = 0; i < NatureRoot.transform.childCount; i++)
        {
            GameObject go = NatureRoot.GetChild(i).gameObject;
            NatureObject nbo = ISingleton<GameObjectManager>.Instance().GetNatureObject(go);
            nbo.Reset();
        }
    }
    #endregion

    #region Resource
    public void InitSound()
    {
        // Collects every sound id, then requests each sound prefab from the Resources "Sound/"
        // folder.
        Dictionary<int, SoundModel> dict = ISingleton<SoundConfig>.Instance().GetSoundTable();
        foreach (var pair in dict)
        {
            SoundResourceList_.Add(pair.Value.Id);
        }

        InitSoundResourceRes();
    }

    private void InitSoundResource()
    {
        // Asset-bundle variant: downloads the "Sound" bundle and registers its sounds in
        // OnSoundResourceComplete.
        DownLoadResources.Instance().AssetBundleDownload("Sound", OnSoundResourceComplete);
    }

    private void OnSoundResourceComplete(AssetBundle obj, DownLoadResult result)
    {
        // Only entries whose PrefabName is in the bundle are loaded. Unload(false) frees the
        // bundle but keeps the loaded assets that GameResourceManager now holds. EN_SOUND_COMPLETE
        // is broadcast even when the download fails, so listeners cannot assume the sounds exist.
        if (obj != null && result == DownLoadResult.SUCCESS)
        {
            Dictionary<int, SoundModel> dict = ISingleton<SoundConfig>.Instance().GetSoundTable();
            foreach (var pair in dict)
            {
                if (obj.Contains(pair.Value.PrefabName))
                {
                    UnityEngine.Object assetObj = obj.LoadAsset(pair.Value.PrefabName);
                    ISingleton<GameResourceManager>.Instance().AddAudioResource(pair.Value.PrefabName, assetObj);
                }
            }

            obj.Unload(false);
        }

        Messenger.Broadcast(SystemEventType.EN_SOUND_COMPLETE);
    }

    private void InitSoundResourceRes()
    {
        Dictionary<int, SoundModel> dict = ISingleton<SoundConfig>.Instance().GetSoundTable();
        foreach (var pair in dict)
        {
            // Each request registers its sound only on success; failures are skipped and not
            // retried.
            DownLoadResources.Instance().ResourcesDownload("Sound/", pair.Value.PrefabName, (UnityEngine.Object obj, DownLoadResult result) =>
             {
                 if (obj != null && result == DownLoadResult.SUCCESS)
                 {
                     ISingleton<GameResourceManager>.Instance().AddAudioResource(pair.Value.PrefabName, obj);
                 }
             });
        }
        // Broadcast once the loop has issued its requests; nothing here waits on their callbacks.
        Messenger.Broadcast(SystemEventType.EN_SOUND_COMPLETE);
    }
    #endregion

    #region SceneData
    private void InitEffectData()
    {
        // Appends one id per effect table entry. The list is emptied only in ClearData, so
        // repeated calls make it grow.
        Dictionary<int, EffectModel> dict = ISingleton<EffectConfig>.Instance().GetEffectTable();
        foreach (var pair in dict)
        {
            EffectResourceList_.Add((pair.Value as EffectModel).Id);
        }
    }

    private void InitEnemyData()
    {
        // A new list and a counter of -1 make the enemy stage start again at index 0 on every
        // load. Contains keeps ids distinct: enemies with ids 5, 5, 7 give [5, 7] and one prefab
        // load each.
        EnemyResourceList_ = new List<int>();
        EnemyResourceCount = -1;

        for (int i = 0; i < SceneData.EnemyList.Count; i++)
        {
            if (!EnemyResourceList_.Contains(SceneData.EnemyList[i].id))
            {
                EnemyResourceList_.Add(SceneData.EnemyList[i].id);
            }
        }
    }

    private void InitGoodsData()
    {
        // Same as the enemy list: the list is reset, the counter goes to -1 and ids are
        // de-duplicated.
        GoodsResourceList_ = new List<int>();
        GoodsResourceCount = -1;
        for (int i = 0; i < SceneData.GoodsList.Count; i++)
        {
            if (!GoodsResourceList_.Contains(SceneData.GoodsList[i].id))
            {
                GoodsResourceList_.Add(SceneData.GoodsList[i].id);
            }
        }
    }

    private void InitDropOutData()
    {
        DropOutResourceList_ = new List<int>();
        DropOutResourceCount = -1;

        // A scene with no drop-out config leaves the list empty, so the drop-out stage ends at its
        // first step.
        DropOutConfig DropOut = ISingleton<DropOutConfigMgr>.Instance().GetDropOutConfig(SceneData.id);
        if(DropOut == null)
        {
            return;
        }

        for (int i = 0; i < DropOut.GoodsList.Count; i++)
        {
            if (!DropOutResourceList_.Contains(DropOut.GoodsList[i].id))
            {
                DropOutResourceList_.Add(DropOut.GoodsList[i].id);
            }
        }
    }

    private void InitNatureData()
    {
        NatureResourceList_ = new List<int>();
        NatureResourceCount = -1;
        for (int i = 0; i < SceneData.NatureList.Count; i++)
        {
            if (!NatureResourceList_.Contains(SceneData.NatureList[i].id))
            {
                NatureResourceList_.Add(SceneData.NatureList[i].id);
            }
        }
    }

    private void InitHeroData()
    {
        // Same roster choice as InitHero: levels 2001 to 2003 use the trial hero array. Ids are
        // appended without de-duplication, so a trial roster of three copies of one hero loads
        // that prefab three times, and the list is reset only by ClearData.
        int[] nArray = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();
        if (ISingleton<UserInfoMgr>.Instance().CurrLevelID >= 2001 && ISingleton<UserInfoMgr>.Instance().CurrLevelID <= 2003)
        {
            nArray = ISingleton<UserInfoMgr>.Instance().GetTrailHeroArray(); // 试玩关卡InitHero生成的是试玩队伍：加载它的英雄
        }
        for (int i = 0; i < nArray.Length; i++)
        {
            HeroResourceList_.Add(nArray[i]);
        }

    }
    #endregion

    #region Sceneresource
    /// <summary>
    /// 预制关卡资源加载
    /// </summary>
    private void InitSceneResource()
    {
        // Start of the asset-bundle chain for a level: downloads the "Level" bundle, and
        // OnSceneResourceComplete then goes on to enemies.
        DownLoadResources.Instance().AssetBundleDownload("Level", OnSceneResourceComplete);
    }

    private void OnSceneResourceComplete(AssetBundle obj, DownLoadResult result)
    {
        if (obj != null && result == DownLoadResult.SUCCESS)
        {
            // Registers every level prefab in the scene table that the bundle contains, not only
            // the current level's, then frees the bundle but keeps its assets. The enemy stage
            // runs whatever the download result.
            Dictionary<int, SceneModel> dict = ISingleton<SceneConfig>.Instance().GetSecneLevelTable();
            foreach (var pair in dict)
            {
                if (obj.Contains((pair.Value as SceneModel).PrefabName))
                {
                    UnityEngine.Object assetObj = obj.LoadAsset((pair.Value as SceneModel).PrefabName);
                    ISingleton<GameResourceManager>.Instance().AddLevelResource((pair.Value as SceneModel).PrefabName, assetObj);
                }
            }
            obj.Unload(false);
        }

        InitEnemyResource();
    }

    private void InitSceneSpriteResourceRes()
    {
        // Picks the sprite folder for the current language. The callback repeats the same language
        // test to choose the sprite-name list, so folder and list match.
        string strPrefabPath = string.Empty;
        if ( ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.CHINESE )
        {
            strPrefabPath = "Texture/Scenes/Chinese/";
        }
        else if ( ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English )
        {
            strPrefabPath = "Texture/Scenes/English/";
        }

        DownLoadResources.Instance().ResourcesDownload<Sprite>(strPrefabPath, (Sprite[] objArray, DownLoadResult result) =>
        {
            if (objArray != null && result == DownLoadResult.SUCCESS)
            {
                // Sprites are indexed by name; when a name repeats, the first sprite found is
                // kept.
                Dictionary<string, Sprite> dict = new Dictionary<string, Sprite>();
                for (int i = 0; i < objArray.Length; i++)
                {
                    if (!dict.ContainsKey(objArray[i].name))
                    {
                        dict.Add(objArray[i].name, objArray[i]);
                    }
                }

                List<string> picList = null;
                if ( ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.CHINESE )
                {
                    picList = ISingleton<ScenesSpriteConfig>.Instance().GetChineseSpriteList();
                }
                else if ( ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.English )
                {
                    picList = ISingleton<ScenesSpriteConfig>.Instance().GetEnglishSpriteList();
                }

                // Only names in the configured list are registered, and listed names with no
                // loaded sprite are skipped.
                foreach ( string SpriteName in picList )
                {
                    if ( dict.ContainsKey( SpriteName ) )
                    {
                        ISingleton<GameResourceManager>.Instance().AddSpriteResource( SpriteName, dict[SpriteName] );
                    } 
                }

                // This callback ends the Resources chain for a level: the scene is spawned only
                // after the sprites are registered, and GameManager is added. HeroSpecialSkillMgr
                // is added only when SceneRoot lacks one, so a reload does not stack a second
                // copy, and then OnEnterGameScene and LoadCompleted run. If the sprite download
                // fails, none of this runs.
                InitCamera();
                this.InitScene();
                this.InitEnemy();
                this.InitGoods();
                this.InitNature();
                this.InitHero();
                Manager_ = SceneRoot.gameObject.AddComponent<GameManager>();

                if(SceneRoot.gameObject.GetComponent<HeroSpecialSkillMgr>() == null)
                {
                    SceneRoot.gameObject.AddComponent<HeroSpecialSkillMgr>();
                }

                HeroSpecialSkillMgr.GetSingleton().OnEnterGameScene();
                ISingleton<LoadingPanelMgr>.Instance().LoadCompleted(null);
            }
        });
    }
    /// <summary>
    /// 预制关卡资源加载
    /// </summary>

    private void InitSceneResourceRes()
    {
        // Requests only the current level's prefab, and only if the table has an entry for
        // CurrLevelID. The enemy stage is started here, after issuing the request, not from the
        // request's callback.
        Dictionary<int, SceneModel> dict = ISingleton<SceneConfig>.Instance().GetSecneLevelTable();
        if (dict.ContainsKey(ISingleton<UserInfoMgr>.Instance().CurrLevelID))
        {
            DownLoadResources.Instance().ResourcesDownload("Prefabs/Level/", dict[ISingleton<UserInfoMgr>.Instance().CurrLevelID].PrefabName, (UnityEngine.Object obj, DownLoadResult result) =>
            {
                if (obj != null && result == DownLoadResult.SUCCESS)
                {
                    ISingleton<GameResourceManager>.Instance().AddLevelResource(dict[ISingleton<UserInfoMgr>.Instance().CurrLevelID].PrefabName, obj);
                }
            });
        }

        InitEnemyResourceRes();
    }

    /// <summary>
    /// 预制资源关卡加载
    /// </summary>
    private void InitEnemyResource()
    {
        // Moves to the next enemy id: with two ids the counter reads 0 and then 1 while loading,
        // and at 2 the goods stage starts. Each download's callback calls back here, so the
        // bundles load one at a time.
        this.EnemyResourceCount++;
        if (this.EnemyResourceCount < this.EnemyResourceList_.Count)
        {
            EnemyModel model = ISingleton<EnemyConfig>.Instance().GetEnemyByItemID(this.EnemyResourceList_[this.EnemyResourceCount]);
            DownLoadResources.Instance().AssetBundleDownload(model.PrefabName, OnEnemyResourceComplete);
        }
        else
        {
            InitGoodsResource();
        }
    }

    private void OnEnemyResourceComplete(AssetResult obj, DownLoadResult result)
    {
        // The asset named by strName is loaded and registered under the asset's own name, and the
        // bundle is unloaded with false so the asset stays usable. The chain moves on even when
        // the download fails, so a missing prefab does not stop loading.
        if (obj.AssetBundleObj != null && result == DownLoadResult.SUCCESS)
        {
            string name = obj.strName;
            Logger.Info("Name " + name);
            UnityEngine.Object assetObj = obj.AssetBundleObj.LoadAsset(name);
            if (assetObj != null)
            {
                ISingleton<GameResourceManager>.Instance().AddAssetBundle(assetObj.name, assetObj);
            }
            obj.AssetBundleObj.Unload(false);
        }
        InitEnemyResource();
    }

    /// <summary>
    /// 预制资源关卡加载
    /// </summary>
    private void InitEnemyResourceRes()
    {
        // Resources variant: loads from "Prefabs/AI/Enemy/" and registers the prefab by its object
        // name. The next step runs inside the callback, so requests go one after another and the
        // goods stage starts after the last one.
        this.EnemyResourceCount++;
        if (this.EnemyResourceCount < this.EnemyResourceList_.Count)
        {
            EnemyModel model = ISingleton<EnemyConfig>.Instance().GetEnemyByItemID(this.EnemyResourceList_[this.EnemyResourceCount]);
            DownLoadResources.Instance().ResourcesDownload("Prefabs/AI/Enemy/", model.PrefabName, (UnityEngine.Object obj, DownLoadResult result) =>
             {
                 if (obj != null && result == DownLoadResult.SUCCESS)
                 {
                     ISingleton<GameResourceManager>.Instance().AddAssetBundle(obj.name, obj);
                 }

                 InitEnemyResourceRes();
             });
        }
        else
        {
            InitGoodsResourceRes();
        }
    }

    /// <summary>
    /// 预制道具关卡加载
    /// </summary>
    private void InitGoodsResource()
    {
        // Goods step of the asset-bundle chain; after the last id it starts the drop-out stage.
        GoodsResourceCount++;
        if (GoodsResourceCount < GoodsResourceList_.Count)
        {
            GoodsModel model = ISingleton<GoodsConfig>.Instance().GetGoodsByItemID(this.GoodsResourceList_[this.GoodsResourceCount]);
            DownLoadResources.Instance().AssetBundleDownload(model.PrefabName, OnGoodsResourceComplete);
        }
        else
        {
            this.InitDropOutResource();
        }
    }

    private void OnGoodsResourceComplete(AssetResult obj, DownLoadResult result)
    {
        if (obj.AssetBundleObj != null && result == DownLoadResult.SUCCESS)
        {
            string name = obj.strName;
            Logger.Info("Name " + name);
            UnityEngine.Object assetObj = obj.AssetBundleObj.LoadAsset(name);
            if (assetObj != null)
            {
                ISingleton<GameResourceManager>.Instance().AddAssetBundle(assetObj.name, assetObj);
            }
            obj.AssetBundleObj.Unload(false);
        }

        this.InitGoodsResource();
    }

    /// <summary>
    /// 预制道具关卡加载
    /// </summary>
    private void InitGoodsResourceRes()
    {
        // Issues the request and then calls itself at once rather than from the callback, so every
        // goods request goes out back to back and the drop-out stage starts without waiting for
        // them. Goods are registered under model.PrefabName, not under the loaded object's name.
        GoodsResourceCount++;
        if (GoodsResourceCount < GoodsResourceList_.Count)
        {
            GoodsModel model = ISingleton<GoodsConfig>.Instance().GetGoodsByItemID(this.GoodsResourceList_[this.GoodsResourceCount]);
            DownLoadResources.Instance().ResourcesDownload("Prefabs/AI/Goods/", model.PrefabName, (UnityEngine.Object obj, DownLoadResult result) =>
            {
                if (obj != null && result == DownLoadResult.SUCCESS)
                {
                    ISingleton<GameResourceManager>.Instance().AddAssetBundle(model.PrefabName, obj);
                }
            });
            InitGoodsResourceRes();
        }
        else
        {
            this.InitDropOutResourceRes();
        }
    }

    /// <summary>
    /// 预制道具关卡加载
    /// </summary>
    private void InitDropOutResource()
    {
        // Drop-out ids are goods ids, so they resolve through GoodsConfig and load like goods;
        // after the last one the nature stage starts.
        DropOutResourceCount++;
        if (DropOutResourceCount < DropOutResourceList_.Count)
        {
            GoodsModel model = ISingleton<GoodsConfig>.Instance().GetGoodsByItemID(this.DropOutResourceList_[this.DropOutResourceCount]);
            DownLoadResources.Instance().AssetBundleDownload(model.PrefabName, OnDropOutResourceComplete);
        }
        else
        {
            this.InitNatureResource();
        }
    }

    private void OnDropOutResourceComplete(AssetResult obj, DownLoadResult result)
    {
        if (obj.AssetBundleObj != null && result == DownLoadResult.SUCCESS)
        {
            string name = obj.strName;
            Logger.Info("Name " + name);
            UnityEngine.Object assetObj = obj.AssetBundleObj.LoadAsset(name);
            if (assetObj != null)
            {
                ISingleton<GameResourceManager>.Instance().AddAssetBundle(assetObj.name, assetObj);
            }
            obj.AssetBundleObj.Unload(false);
        }

        this.InitDropOutResource();
    }

    /// <summary>
    /// 预制道具关卡加载
    /// </summary>
    private void InitDropOutResourceRes()
    {
        // Like InitGoodsResourceRes, this issues requests from "Prefabs/AI/Goods/" back to back
        // and then starts the nature stage.
        DropOutResourceCount++;
        if (DropOutResourceCount < DropOutResourceList_.Count)
        {
            GoodsModel model = ISingleton<GoodsConfig>.Instance().GetGoodsByItemID(this.DropOutResourceList_[this.DropOutResourceCount]);
            DownLoadResources.Instance().ResourcesDownload("Prefabs/AI/Goods/", model.PrefabName, (UnityEngine.Object obj, DownLoadResult result) =>
            {
                if (obj != null && result == DownLoadResult.SUCCESS)
                {
                    ISingleton<GameResourceManager>.Instance().AddAssetBundle(model.PrefabName, obj);
                }
            });
            InitDropOutResourceRes();
        }
        else
        {
            this.InitNatureResourceRes();
        }
    }

    /// <summary>
    /// 预制环境资源关卡加载
    /// </summary>
    private void InitNatureResource()
    {
        // Nature is the last stage an instance needs. When the list is done in instance mode,
        // scene, enemies, goods and nature are spawned and completion is reported, with no camera,
        // heroes or GameManager, because the instance keeps using the hero read in InitInstance. A
        // level goes on to effects instead.
        this.NatureResourceCount++;
        if (this.NatureResourceCount < this.NatureResourceList_.Count)
        {
            NatureModel model = ISingleton<NatureConfig>.Instance().GetNatureByItemID(this.NatureResourceList_[this.NatureResourceCount]);
            DownLoadResources.Instance().AssetBundleDownload(model.PrefabName, OnNatureResourceComplete);
        }
        else
        {
            if (bInstance)
            {
                InitScene();
                InitEnemy();
                InitGoods();
                InitNature();
                ISingleton<LoadingPanelMgr>.Instance().LoadCompleted(null);
            }
            else
            {
                InitEffectResource();
            }
        }
    }

    /// <summary>
    /// Same handling as enemies: load by strName, register, unload the bundle, then take the next
    /// nature step whatever the result.
    /// </summary>
    private void OnNatureResourceComplete(AssetResult obj, DownLoadResult result)
    {
        if (obj.AssetBundleObj != null && result == DownLoadResult.SUCCESS)
        {
            string name = obj.strName;
            Logger.Info("Name " + name);
            UnityEngine.Object assetObj = obj.AssetBundleObj.LoadAsset(name);
            if (assetObj != null)
            {
                ISingleton<GameResourceManager>.Instance().AddAssetBundle(assetObj.name, assetObj);
            }
            obj.AssetBundleObj.Unload(false);
        }

        InitNatureResource();
    }

    /// <summary>
    /// 预制环境资源关卡加载
    /// </summary>
    private void InitNatureResourceRes()
    {
        // Resources nature step, kept in sequence by calling itself from the callback. At the end
        // it makes the same instance or level split as the asset-bundle chain, and a level
        // continues with InitEffectResourceRes.
        this.NatureResourceCount++;
        if (this.NatureResourceCount < this.NatureResourceList_.Count)
        {
            NatureModel model = ISingleton<NatureConfig>.Instance().GetNatureByItemID(this.NatureResourceList_[this.NatureResourceCount]);
            DownLoadResources.Instance().ResourcesDownload("Prefabs/AI/Nature/", model.PrefabName, (UnityEngine.Object obj, DownLoadResult result) =>
            {
                if (obj != null && result == DownLoadResult.SUCCESS)
                {
                    Logger.Info("Name " + model.PrefabName);
                    ISingleton<GameResourceManager>.Instance().AddAssetBundle(model.PrefabName, obj);
                }

                InitNatureResourceRes();
            });
        }
        else
        {
            if (bInstance)
            {
                InitScene();
                InitEnemy();
                InitGoods();
                InitNature();
                ISingleton<LoadingPanelMgr>.Instance().LoadCompleted(null);
            }
            else
            {
                InitEffectResourceRes();
            }
        }
    }

    private void InitEffectResource()
    {
        // Downloads the single "Effect" bundle; its callback registers the effects and starts the
        // hero stage.
        DownLoadResources.Instance().AssetBundleDownload("Effect", OnEffectsResourceComplete);
    }

    private void OnEffectsResourceComplete(AssetBundle obj, DownLoadResult result)
    {
        if (obj != null && result == DownLoadResult.SUCCESS)
        {
            // Every effect in the table is tried; names that LoadAsset cannot find return null and
            // are skipped. The hero stage starts even if the download failed.
            Dictionary<int, EffectModel> dict = ISingleton<EffectConfig>.Instance().GetEffectTable();
            Logger.Info("Effect");
            foreach (var pair in dict)
            {
                UnityEngine.Object assetObj = obj.LoadAsset((pair.Value as EffectModel).PrefabName);
                if (assetObj != null)
                {
                    ISingleton<GameResourceManager>.Instance().AddEffectResource(assetObj.name, assetObj);
                }
            }

            obj.Unload(false);
        }

        this.InitHeroResource();
    }

    private void InitEffectResourceRes()
    {
        // Loads the whole "Prefabs/Effect/" folder in one request and keeps, by name, only objects
        // that match an effect PrefabName. The hero stage starts right after the request is
        // issued, not from its callback.
        Dictionary<int, EffectModel> dict = ISingleton<EffectConfig>.Instance().GetEffectTable();
        Logger.Info("Effect");
        DownLoadResources.Instance().ResourcesDownload("Prefabs/Effect/", (UnityEngine.Object[] objArray, DownLoadResult result) =>
        {
            if (objArray != null && result == DownLoadResult.SUCCESS)
            {
                Dictionary<string, UnityEngine.Object> objDict = new Dictionary<string, UnityEngine.Object>();
                for (int i = 0; i < objArray.Length; i++)
                {
                    if (!objDict.ContainsKey(objArray[i].name))
                    {
                        objDict.Add(objArray[i].name, objArray[i]);
                    }
                }

                foreach (var pair in dict)
                {
                    if (objDict.ContainsKey((pair.Value as EffectModel).PrefabName))
                    {
                        ISingleton<GameResourceManager>.Instance().AddEffectResource((pair.Value as EffectModel).PrefabName, objDict[(pair.Value as EffectModel).PrefabName]);
                    }
                }
            }
        });

        InitHeroResourceRes();
    }

    /// <summary>
    /// 预制英雄资源关卡加载
    /// </summary>
    private void InitHeroResource()
    {
        // Hero step of the asset-bundle chain. Once all heroes are loaded, it builds the whole
        // level: camera, scene, enemies, goods, nature and heroes, then GameManager, then the
        // completion report.
        this.HeroResourceCount++;
        if (this.HeroResourceCount < this.HeroResourceList_.Count)
        {
            HeroModel model = ISingleton<HeroConfig>.Instance().GetHeroByItemID(this.HeroResourceList_[this.HeroResourceCount]);
            DownLoadResources.Instance().AssetBundleDownload(model.PrefabName, OnHeroResourceComplete);
        }
        else
        {
            InitCamera();
            this.InitScene();
            this.InitEnemy();
            this.InitGoods();
            this.InitNature();
            this.InitHero();
            Manager_ = SceneRoot.gameObject.AddComponent<GameManager>();

            ISingleton<LoadingPanelMgr>.Instance().LoadCompleted(null);
        }
    }

    private void OnHeroResourceComplete(AssetResult obj, DownLoadResult result)
    {
        // Same handling as the other stages: register by the asset's own name, keep the asset when
        // unloading, and move on even after a failure.
        if (obj.AssetBundleObj != null && result == DownLoadResult.SUCCESS)
        {
            string name = obj.strName;
            UnityEngine.Object assetObj = obj.AssetBundleObj.LoadAsset(name);
            if (assetObj != null)
            {
                ISingleton<GameResourceManager>.Instance().AddAssetBundle(assetObj.name, assetObj);
            }
            obj.AssetBundleObj.Unload(false);
        }

        InitHeroResource();
    }

    private void InitHeroResourceRes()
    {
        // Resources hero step from "Prefabs/Hero/", kept in sequence through the callback. After
        // the last hero it loads the scene sprites, and their callback spawns the level.
        this.HeroResourceCount++;
        if (this.HeroResourceCount < this.HeroResourceList_.Count)
        {
            HeroModel model = ISingleton<HeroConfig>.Instance().GetHeroByItemID(this.HeroResourceList_[this.HeroResourceCount]);
            DownLoadResources.Instance().ResourcesDownload("Prefabs/Hero/", model.PrefabName, (UnityEngine.Object obj, DownLoadResult result) =>
            {
                if (obj != null && result == DownLoadResult.SUCCESS)
                {
                    ISingleton<GameResourceManager>.Instance().AddAssetBundle(obj.name, obj);
                }

                InitHeroResourceRes();
            });
        }
        else
        {
            this.InitSceneSpriteResourceRes();
        }
    }
    #endregion

    private void InitScene()
    {
        // The instance prefab is placed at v3Delta and the level prefab gets Vector3.one. Both are
        // registered with GameObjectManager and stored, so the instance one can be released later.
        if (bInstance)
        {
            InstanceObject bo = new InstanceObject(SceneData.PrefabName, v3Delta);
            ISingleton<GameObjectManager>.Instance().AddAction(bo, 0);
            boInstance_ = bo;
        }
        else
        {
            SceneObject bo = new SceneObject(SceneData.PrefabName, Vector3.one);
            ISingleton<GameObjectManager>.Instance().AddAction(bo, 0);
            boLevel_ = bo;
        }
    }

    private void InitEnemy()
    {
        // One object per enemy entry in SceneData, chosen by the model's type: the three boss
        // types get their own classes, and the listed regular types and any other type become a
        // plain EnemyObject. Every branch creates an object, so bo is always set here.
        for (int i = 0; i < SceneData.EnemyList.Count; i++)
        {
            EnemyModel model = ISingleton<EnemyConfig>.Instance().GetEnemyByItemID(SceneData.EnemyList[i].id);
            EnemyObject bo = null;
            switch ((AI_Enemy)model.Type)
            {
                case AI_Enemy.ENEMY_BEAR_BOSS:
                    bo = new BearObject(model, SceneData.EnemyList[i]);
                    break;
                case AI_Enemy.ENEMY_MUSHROOM:
                case AI_Enemy.ENEMY_JUMP:
                case AI_Enemy.ENEMY_SPIKE:
                case AI_Enemy.ENEMY_PARRY:
                case AI_Enemy.ENEMY_REMOTELY:
                    bo = new EnemyObject(model, SceneData.EnemyList[i]);
                    break;
                case AI_Enemy.ENEMY_SUSLIKS_BOSS:
                    bo = new SusliksObject(model, SceneData.EnemyList[i]);
                    break;
                case AI_Enemy.ENEMY_WITCH_BOSS:
                    bo = new WitchObject(model, SceneData.EnemyList[i]);
                    break;
                default:
                    bo = new EnemyObject(model, SceneData.EnemyList[i]);
                    break;
            }

            if (bo != null)
            {
                ISingleton<GameObjectManager>.Instance().AddAction(bo, 0);
            }

            // In instance mode every enemy is tracked for ReleaseInstance.
            if (bInstance)
            {
                EnemyBaseObjectList_.Add(bo);
            }
        }
    }

    private void InitGoods()
    {
        for (int i = 0; i < SceneData.GoodsList.Count; i++)
        {
            GoodsModel model = ISingleton<GoodsConfig>.Instance().GetGoodsByItemID(SceneData.GoodsList[i].id);
            GoodsObject bo = null;
            // Only five goods types map to a class. An entry of any other type creates nothing and
            // is neither registered nor tracked.
            if (model.Type == (int)AI_Goods.GOODS_DIAMOND)
            {
                bo = new DiamondObject(model, SceneData.GoodsList[i]);
            }
            else if (model.Type == (int)AI_Goods.GOODS_STAR)
            {
                bo = new StarObject(model, SceneData.GoodsList[i]);
            }
            else if (model.Type == (int)AI_Goods.GOODS_KEY)
            {
                bo = new KeyObject(model, SceneData.GoodsList[i]);
            }
            else if (model.Type == (int)AI_Goods.GOODS_CHECKPOINT)
            {
                bo = new SavePointObject(model, SceneData.GoodsList[i]);
            }
            else if (model.Type == (int)AI_Goods.GOODS_ENDPOINT)
            {
                bo = new EndPointObject(model, SceneData.GoodsList[i]);
            }

            if (bo != null)
            {
                ISingleton<GameObjectManager>.Instance().AddAction(bo, 0);
                if (bInstance)
                {
                    GoodsBaseObjectList_.Add(bo);
                }
            }
        }
    }

    private void InitNature()
    {
        for (int i = 0; i < SceneData.NatureList.Count; i++)
        {
            NatureModel model = ISingleton<NatureConfig>.Instance().GetNatureByItemID(SceneData.NatureList[i].id);

            NatureObject bo = null;
            // Seven nature types map to subclasses and any other type falls back to NatureObject,
            // so each entry spawns one object. Nature objects go to AddAction with 1 as the second
            // argument, where enemies and goods use 0.
            if (model.Type == (int)AI_Nature.NATURE_SPRING)
            {
                bo = new SpringObject(model, SceneData.NatureList[i]);
            }
            else if (model.Type == (int)AI_Nature.NATURE_OBSTACLE)
            {
                bo = new ObstacleObject(model, SceneData.NatureList[i]);
            }
            else if (model.Type == (int)AI_Nature.NATURE_BOMB)
            {
                bo = new BombObject(model, SceneData.NatureList[i]);
            }
            else if (model.Type == (int)AI_Nature.NATURE_TRAP)
            {
                bo = new TrapObject(model, SceneData.NatureList[i]);
            }
            else if (model.Type == (int)AI_Nature.NATURE_TREE)
            {
                bo = new TreeObject(model, SceneData.NatureList[i]);
            }
            else if (model.Type == (int)AI_Nature.NATURE_ELASTIC)
            {
                bo = new LassoBoltObject(model, SceneData.NatureList[i]);
            }
            else if (model.Type == (int)AI_Nature.NATURE_LIMITTIME)
            {
                bo = new DownPlatformObject(model, SceneData.NatureList[i]);
            }
            else
            {
                bo = new NatureObject(model, SceneData.NatureList[i]);
            }

            if (bo != null)
            {
                ISingleton<GameObjectManager>.Instance().AddAction(bo, 1);
                if (bInstance)
                {
                    NatureBaseObjectList_.Add(bo);
                }
            }
        }

    }

    private void InitHero()
    {
        // Every hero in the roster is created at (200, 40, -50), but only some become the
        // controlled Hero, depending on the hero id and SceneData.id, and a later match overwrites
        // an earlier one. In scene 2, roster 1001, 1002, 1003 skips 1001, sets 1002 with
        // MyHeroIndex 1 and skips 1003, so 1002 at index 1 wins; in scene 7 the same roster ends
        // with 1001 at index 0.
        int[] nArray = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();
        if(ISingleton<UserInfoMgr>.Instance().CurrLevelID >=2001 && ISingleton<UserInfoMgr>.Instance().CurrLevelID <= 2003)
        {
            nArray = ISingleton<UserInfoMgr>.Instance().GetTrailHeroArray();
        }

        for (int i = 0; i < nArray.Length; i++)
        {
            HeroModel model = ISingleton<HeroConfig>.Instance().GetHeroByItemID(nArray[i]);
            // 1001 becomes Hero in every scene except 2 and 3.
            if (model.Id == 1001)
            {
                PinocchioObject ph = new PinocchioObject(model, new Vector3(200, 40, -50));
                if( SceneData.id != 2 && SceneData.id != 3 )
                {
                    ISingleton<GameDataManager>.Instance().Hero = ph;
                    ISingleton<GameDataManager>.Instance().MyHeroIndex = 0;
                }
            }
            else if (model.Id == 1002)
            {
                PussInBootsObject pbo = new PussInBootsObject(model, new Vector3(200, 40, -50));
                if (SceneData.id == 2 )
                {
                    ISingleton<GameDataManager>.Instance().Hero = pbo;
                    ISingleton<GameDataManager>.Instance().MyHeroIndex = 1;
                }
            }
            else if (model.Id == 1003)
            {
                LittleRedCapObject li = new LittleRedCapObject(model, new Vector3(200, 40, -50));
                if (SceneData.id == 3 )
                {
                    ISingleton<GameDataManager>.Instance().Hero = li;
                    ISingleton<GameDataManager>.Instance().MyHeroIndex = 2;
                }

            }
            else if (model.Id == 1004)
            {
                // 1004, 1007 and 1010 become Hero with index 0 in every scene, overriding any
                // earlier choice in the roster.
                CandyAnnieObject sn = new CandyAnnieObject(model, new Vector3(200, 40, -50));
                ISingleton<GameDataManager>.Instance().Hero = sn;
                ISingleton<GameDataManager>.Instance().MyHeroIndex = 0;
            }
            else if (model.Id == 1005)
            {
                PeterPanObject pp = new PeterPanObject(model, new Vector3(200, 40, -50));
                // 1005 and 1008 take index 1 in scene 2 and in scenes 2001 to 2003; 1006, 1009 and
                // 1012 take index 2 in scene 3 and in those same scenes. A trial roster is one id
                // three times, so 1006 in scene 2002 is set as Hero three times, each time with
                // index 2.
                if (SceneData.id == 2 || SceneData.id == 2001 || SceneData.id == 2002 || SceneData.id == 2003)
                {
                    ISingleton<GameDataManager>.Instance().Hero = pp;
                    ISingleton<GameDataManager>.Instance().MyHeroIndex = 1;
                }

            }
            else if (model.Id == 1006)
            {
                SnowQueenObject sq = new SnowQueenObject(model, new Vector3(200, 40, -50));
                if (SceneData.id == 3 || SceneData.id == 2001 || SceneData.id == 2002 || SceneData.id == 2003)
                {
                    ISingleton<GameDataManager>.Instance().Hero = sq;
                    ISingleton<GameDataManager>.Instance().MyHeroIndex = 2;
                }

            }
            else if (model.Id == 1007)
            {
                LightGodObject lo = new LightGodObject(model, new Vector3(200, 40, -50));
                ISingleton<GameDataManager>.Instance().Hero = lo;
                ISingleton<GameDataManager>.Instance().MyHeroIndex = 0;

            }
            else if (model.Id == 1008)
            {
                ChristmasSpriteObject cso = new ChristmasSpriteObject(model, new Vector3(200, 40, -50));
                if (SceneData.id == 2 || SceneData.id == 2001 || SceneData.id == 2002 || SceneData.id == 2003)
                {
                    ISingleton<GameDataManager>.Instance().Hero = cso;
                    ISingleton<GameDataManager>.Instance().MyHeroIndex = 1;
                }
            }
            else if (model.Id == 1009)
            {
                AladdinObject ai = new AladdinObject(model, new Vector3(200, 40, -50));
                if (SceneData.id == 3 || SceneData.id == 2001 || SceneData.id == 2002 || SceneData.id == 2003)
                {
                    ISingleton<GameDataManager>.Instance().Hero = ai;
                    ISingleton<GameDataManager>.Instance().MyHeroIndex = 2;
                }
            }
            else if (model.Id == 1010)
            {
                TroubleBearObject tb = new TroubleBearObject(model, new Vector3(200, 40, -50));
                ISingleton<GameDataManager>.Instance().Hero = tb;
                ISingleton<GameDataManager>.Instance().MyHeroIndex = 0;
            }
            else if (model.Id == 1012)
            {
                FrozenOlafObject fo = new FrozenOlafObject(model, new Vector3(200, 40, -50));
                if (SceneData.id == 3 || SceneData.id == 2001 || SceneData.id == 2002 || SceneData.id == 2003)
                {
                    ISingleton<GameDataManager>.Instance().Hero = fo;
                    ISingleton<GameDataManager>.Instance().MyHeroIndex = 2;
                }
            }
        }
    }

    private void InitCamera()
    {
        // Reuses the CameraController on the object tagged MainCamera, or adds one if it is
        // missing. A scene with no MainCamera-tagged object makes this throw.
        ISingleton<GameDataManager>.Instance().CameraControl = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
        if (ISingleton<GameDataManager>.Instance().CameraControl == null)
        {
            ISingleton<GameDataManager>.Instance().CameraControl = GameObject.FindGameObjectWithTag("MainCamera").AddComponent<CameraController>();
        }
    }

    private void InitInstanceResource()
    {
        // Instance loading starts the asset-bundle chain at the enemy step, whether or not asset
        // bundles are registered.
        InitEnemyResource();
    }

    #region End Game
    public void EndGame()
    {
        // ClearData runs first because it needs the roots and Manager_ held by this object before
        // the singleton is destroyed.
        ClearData();
		ISingleton<GameControl>.Destroy();
    }

    public void ClearData()
    {
        // Managers are cleared before their singletons are destroyed. Object.Destroy takes effect
        // after the current update, and destroying LevelRoot also removes its child roots.
        ISingleton<GameResourceManager>.Instance().Clear();
        ISingleton<GameObjectManager>.Instance().Clear();
        ISingleton<GameObjectManager>.Destroy();
        ISingleton<GameDataManager>.Destroy();

        UnityEngine.Object.Destroy(EnemyRoot.gameObject);
        UnityEngine.Object.Destroy(GoodsRoot.gameObject);
        UnityEngine.Object.Destroy(NatureRoot.gameObject);
        UnityEngine.Object.Destroy(LevelRoot.gameObject);
        UnityEngine.Object.Destroy(HeroRoot.gameObject);

        // Ends the skill manager's scene state, empties SystemBattleDataManager's hero list, and
        // removes the camera controller and GameManager that loading added.
        HeroSpecialSkillMgr.GetSingleton().OnLeftGameScene();
        ISingleton<SystemBattleDataManager>.Instance().ClearHeroList();
        ISingleton<GameDataManager>.Instance().MyHeroIndex = 0;
        UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>());
        UnityEngine.Object.Destroy(Manager_);

        #region Res
        // Counters go back to -1 so the next load starts each chain at index 0.
        HeroResourceList_ = new List<int>();
        HeroResourceCount = -1;

        EnemyResourceList_ = new List<int>();
        EnemyResourceCount = -1;

        GoodsResourceList_ = new List<int>();
        GoodsResourceCount = -1;

        NatureResourceList_ = new List<int>();
        NatureResourceCount = -1;

        EffectResourceList_ = new List<int>();
        EffectResourceCount = -1;

        SoundResourceList_ = new List<int>();
        SoundResourceCount = -1;
        #endregion
    }

    #endregion

    #region Load Level
    public void Restart()
    {
        // Reloads the current level's model and rebuilds it through InitGame; it does not call
        // ClearData itself.
        SceneModel model = ISingleton<SceneConfig>.Instance().GetSceneByItemID(ISingleton<UserInfoMgr>.Instance().CurrLevelID);
        this.SceneData = model;

        this.bInstance = false;
        this.InitGame();
    }

    public void LoadNextLevel()
    {
        // CurrLevelID moves to NextLevelID before the build, because InitHero and
        // InitSceneResourceRes read CurrLevelID and must see the new level.
        SceneModel model = ISingleton<SceneConfig>.Instance().GetSceneByItemID(ISingleton<UserInfoMgr>.Instance().NextLevelID);
        ISingleton<UserInfoMgr>.Instance().CurrLevelID = ISingleton<UserInfoMgr>.Instance().NextLevelID;
        this.SceneData = model;

        this.bInstance = false;
        this.InitGame();

        ISingleton<SoundManager>.Instance().PlayBackgroundAudio("music_game", true);
    }

    public void LoadLevel(int nChapterID , int nLevelID)
    {
        ISingleton<UserInfoMgr>.Instance().ClearNewbieGuideState();
        // The first callback does the load: it stores level and chapter ids, sets SceneData,
        // builds the level, starts the music and reports the level start to SDKController. The
        // second callback picks what follows: the level's story dialogue if one exists, otherwise
        // the battle panel.
        ISingleton<LoadingPanelMgr>.Instance().StartLoading(100, () =>
        {
            SceneModel model = ISingleton<SceneConfig>.Instance().GetSceneByItemID(nLevelID);
            ISingleton<UserInfoMgr>.Instance().CurrLevelID = nLevelID;
            ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID = nChapterID;
            this.SceneData = model;

            this.bInstance = false;
            this.InitGame();

            ISingleton<SoundManager>.Instance().PlayBackgroundAudio("music_game", true);

            SDKController.GetSingleton().LevelBeginDataEye();
        },
        (object a) =>
        {
            List<DialogueConfig> dialogueList = ISingleton<DialogueConfigMgr>.Instance().getLevelDialogue(ISingleton<UserInfoMgr>.Instance().CurrLevelID);
            if (dialogueList != null)
            {
                ISingleton<StoryPanelMgr>.Instance().ShowStoryPanel(dialogueList);
            }
            else
            {
                ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_BATTLE_PANEL);
            }
        }
            );
    }

    public void LoadTrailLevel(int nHeroId, SelectHeroType heroType)
    {
        ISingleton<UserInfoMgr>.Instance().ClearNewbieGuideState();
        ISingleton<UserInfoMgr>.Instance().TrailHeroIDArray = new int[] { nHeroId, nHeroId, nHeroId };

        // A trial level id is 2001 plus the hero type's numeric value, so a type of value 1 gives
        // 2002. The roster is the chosen hero three times, and nReturnFromTrailLevel is set to 1
        // inside the loading callback.
        int nTrialLevelID = 2001 + (int)heroType;

        ISingleton<LoadingPanelMgr>.Instance().StartLoading(100, () =>
        {
            SceneModel model = ISingleton<SceneConfig>.Instance().GetSceneByItemID(nTrialLevelID);
            ISingleton<UserInfoMgr>.Instance().CurrLevelID = nTrialLevelID;
            ISingleton<UserInfoMgr>.Instance().nReturnFromTrailLevel = 1;
            this.SceneData = model;

            this.bInstance = false;
            this.InitTrail();

            ISingleton<SoundManager>.Instance().PlayBackgroundAudio("music_game", true);
        },
            UIWindowID.EN_UIWID_BATTLE_PANEL);
    }

    public void LoadInstance(int nInstanceID)
    {
        ISingleton<LoadingPanelMgr>.Instance().StartLoading(100, () =>
        {
            // The scene model and instance type come from the InstanceConfig. bInstance must be
            // true before InitInstance runs, so the chain stops at nature and spawned objects are
            // tracked. A missing config makes instance.sceneModel throw.
            this._nCurrInstanceID = nInstanceID;
            InstanceConfig instance = ISingleton<InstanceConfigMgr>.Instance().GetInstanceByItemID(nInstanceID);
            SceneModel model = instance.sceneModel;

            this.eCurrInstanceType = instance.eType;
            this.SceneData = model;

            this.bInstance = true;
            this.InitInstance();
        },
            UIWindowID.EN_UIWID_BATTLE_PANEL);
    }
    #endregion

    #region Instance
    public LevelLimits GetLevelBounds()
    {
        // Returns the limits stored for the current scene id, or null when none are stored.
        if (LevelBoundsDict.ContainsKey(SceneData.id))
        {
            return LevelBoundsDict[SceneData.id];
        }
        else
        {
            return null;
        }
    }

    public void ResetHeroPos()
    {
        // In an instance the hero goes to the start point's x and y plus v3Delta and keeps its
        // current z: start (30, 5) with z -50 gives (30, 20005, -50). Otherwise it goes back to
        // v3LevelStartPoint.
        ISingleton<GameDataManager>.Instance().Hero.ChangeHeroPosition(bInstance ? new Vector3(v3InstanceStartPoint.x, v3InstanceStartPoint.y, ISingleton<GameDataManager>.Instance().Hero.Obj.transform.localPosition.z) + v3Delta : v3LevelStartPoint);
    }

    private void ReleaseInstance()
    {
        // For each tracked object whose Obj still exists, destroys the Unity object and
        // unregisters it; objects already gone are skipped. Each list is then replaced.
        // boInstance_ must be set, which InitScene does in instance mode.
        for (int i = 0; i < EnemyBaseObjectList_.Count; i++)
        {
            if (EnemyBaseObjectList_[i].Obj != null)
            {
                UnityEngine.Object.Destroy(EnemyBaseObjectList_[i].Obj);
                ISingleton<GameObjectManager>.Instance().DestroyObject(EnemyBaseObjectList_[i]);
            }
        }

        EnemyBaseObjectList_ = new List<BaseObject>();
        for (int i = 0; i < GoodsBaseObjectList_.Count; i++)
        {
            if (GoodsBaseObjectList_[i].Obj != null)
            {
                UnityEngine.Object.Destroy(GoodsBaseObjectList_[i].Obj);
                ISingleton<GameObjectManager>.Instance().DestroyObject(GoodsBaseObjectList_[i]);
            }
        }

        GoodsBaseObjectList_ = new List<BaseObject>();
        for (int i = 0; i < NatureBaseObjectList_.Count; i++)
        {
            if (NatureBaseObjectList_[i].Obj != null)
            {
                UnityEngine.Object.Destroy(NatureBaseObjectList_[i].Obj);
                ISingleton<GameObjectManager>.Instance().DestroyObject(NatureBaseObjectList_[i]);
            }
        }

        NatureBaseObjectList_ = new List<BaseObject>();

        if (boInstance_.Obj != null)
        {
            UnityEngine.Object.Destroy(boInstance_.Obj);
            ISingleton<GameObjectManager>.Instance().DestroyObject(boInstance_);
        }
        boInstance_ = null;
    }

    /// <summary>
    /// 此函数用于应用退出副本返回地图界面UI
    /// </summary>
    public void ReturnLevel()
    {
        ISingleton<LoadingPanelMgr>.Instance().StartLoading(100, null, UIWindowID.EN_UIWID_BATTLE_PANEL);

        ReleaseInstance();

        SceneModel model = ISingleton<SceneConfig>.Instance().GetSceneByItemID(ISingleton<UserInfoMgr>.Instance().CurrLevelID);
        this.SceneData = model;
        // bInstance is cleared before ResetHeroPos, so the hero returns to v3LevelStartPoint. The
        // level's own objects were never removed, so the level is not rebuilt; only the hero's
        // position, activity and behaviour state and the level limits are refreshed.
        this.bInstance = false;
        this.eCurrInstanceType = InstanceType.kNone;

        ResetHeroPos();
        ISingleton<GameDataManager>.Instance().Hero.Obj.SetActive(true);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Initialize();
        Messenger.Broadcast(SystemEventType.EN_UPDATE_LEVELLIMIT);

        ISingleton<LoadingPanelMgr>.Instance().LoadCompleted(null);
    }

    public GoodsObject CreateDropOut(int nIndex)
    {
        // Spawns the nIndex-th drop-out of the current scene's DropOutConfig, using the same type
        // mapping as InitGoods. It returns null when the scene has no config, when the index is
        // outside 0 to Count-1 (with 3 entries, index 3 gives null), or when the goods type has no
        // class. In an instance the object is tracked so ReleaseInstance removes it.
        DropOutConfig DropOut = ISingleton<DropOutConfigMgr>.Instance().GetDropOutConfig(SceneData.id);
        if(DropOut == null)
        {
            return null;
        }

        if(nIndex < 0 || nIndex >= DropOut.GoodsList.Count)
        {
            return null;
        }
        GoodsModel model = ISingleton<GoodsConfig>.Instance().GetGoodsByItemID(DropOut.GoodsList[nIndex].id);
        GoodsObject bo = null;
        if (model.Type == (int)AI_Goods.GOODS_DIAMOND)
        {
            bo = new DiamondObject(model, DropOut.GoodsList[nIndex]);
        }
        else if (model.Type == (int)AI_Goods.GOODS_STAR)
        {
            bo = new StarObject(model, DropOut.GoodsList[nIndex]);
        }
        else if (model.Type == (int)AI_Goods.GOODS_KEY)
        {
            bo = new KeyObject(model, DropOut.GoodsList[nIndex]);
        }
        else if (model.Type == (int)AI_Goods.GOODS_CHECKPOINT)
        {
            bo = new SavePointObject(model, DropOut.GoodsList[nIndex]);
        }
        else if (model.Type == (int)AI_Goods.GOODS_ENDPOINT)
        {
            bo = new EndPointObject(model, DropOut.GoodsList[nIndex]);
        }

        if (bo != null)
        {
            ISingleton<GameObjectManager>.Instance().AddAction(bo, 0);
            if (bInstance)
            {
                GoodsBaseObjectList_.Add(bo);
            }
        }

        return bo;
    }
    #endregion
}
