/*
 * Loads a level prefab and attaches it under GameControl's LevelRoot. It tries an existing object
 * first, then a cached level resource, then a download from Prefabs/Level/ whose asset is cached
 * for later loads. Placement and parenting happen only once an object exists, so on the download
 * path they wait for the callback.
 */
using UnityEngine;

public class SceneObject : BaseObject,GameInterface
{
    private Transform Root_ = null;

    public SceneObject(string name, Vector3 position)
    {
        Interface_ = this;

        // Captured before InitObj because the synchronous paths parent to it immediately.
        Root_ = ISingleton<GameControl>.Instance().LevelRoot;
        ResourceName = name;
        initPosition = position;
        initScale = Vector3.one;
        InitObj();
    }

    //SceneObject初始化调用此方法
    public virtual void InitObj()
    {
        if (Obj_ != null)
        {
            Obj_.transform.position = initPosition;
            Obj_.transform.localScale = initScale;
            DownloadCompleteHandleEvent();
        }
        else if (ISingleton<GameResourceManager>.Instance().GetLevelResource(ResourceName) != null)
        {
            Obj_ = Object.Instantiate(ISingleton<GameResourceManager>.Instance().GetLevelResource(ResourceName)) as GameObject;
            Obj_.transform.position = initPosition;
            Obj_.transform.localScale = initScale;
            DownloadCompleteHandleEvent();
        }
        else
        {
            DownLoadResources.Instance().ResourcesDownload("Prefabs/Level/",ResourceName, (obj, result) =>
            {
                if (obj != null && DownLoadResult.DLR_SUCCESS == result)
                {
                    Obj_ = Object.Instantiate(obj) as GameObject;
                    Obj_.transform.position = initPosition;
                    Obj_.transform.localScale = initScale;

                    //添加assetbundle到序列中
                    ISingleton<GameResourceManager>.Instance().AddAssetBundle(obj.name, obj);
                    DownloadCompleteHandleEvent();
                }
                else
                {
                    // A failed download leaves Obj_ unset and nothing parented, and this log line
                    // is the only record of it.
                    Logger.Info("加载关卡错误：" + ResourceName);
                }
            }
            );
        }
    }

    //加载成功 添加到管理列表中， 并挂到场景上
    public void DownloadCompleteHandleEvent()
    {
        Obj.transform.parent = Root_;

        if (!Obj.CompareTag("Hero"))
        {
            // Unlike instance objects, no offset is added here, so every non-Hero scene prefab
            // sits at local (0, 0, 50).
            Obj.transform.localPosition = new Vector3(0, 0, 50);
        }
    }
}
