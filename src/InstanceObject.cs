/*
 * Builds an instance-stage prefab by one of three paths. It reuses an existing object, clones a
 * cached level resource, or downloads the prefab from Prefabs/Level/ and caches the loaded asset.
 * Each successful path sets position and scale, then DownloadCompleteHandleEvent parents the
 * object under the level root and sets its local position.
 */
using UnityEngine;

public class InstanceObject : BaseObject,GameInterface
{
    private Transform Root_ = null;

    public InstanceObject(string name, Vector3 position)
    {
        Interface_ = this;

        // Root_ must be set before InitObj, because every successful path ends by parenting to it,
        // and the first two paths do so at once.
        Root_ = ISingleton<GameControl>.Instance().LevelRoot;
        ResourceName = name;
        initPosition = position;
        initScale = Vector3.one;
        InitObj();
    }

    //InstanceObject初始化调用此方法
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
            // On this path the object exists only after the callback succeeds. On failure only a
            // log line is written and nothing is parented.
            DownLoadResources.Instance().ResourcesDownload("Prefabs/Level/", ResourceName, (obj, result) =>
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
                    Logger.Info("加载副本错误：" + ResourceName);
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
            // Non-Hero objects get local position (0, 0, 50) plus GameControl's v3Delta, which
            // replaces the world position set earlier.
            Obj.transform.localPosition = new Vector3(0, 0, 50) + ISingleton<GameControl>.Instance().v3Delta;
        }
    }
}
