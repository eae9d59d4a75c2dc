/*
 * Spawns a timed visual effect. The constructor looks up the effect model by id and instantiates
 * its prefab from the effect resources. The prefab is parented under the nature root at the given
 * position. Update then counts the model's Delay down each frame until Destroy removes the wrapper
 * from the object manager and destroys the GameObject.
 */
using UnityEngine;

public class EffectObject : BaseObject, GameInterface
{
    public EffectObject(int id, Vector3 pos)
    {
        effectModel = ISingleton<EffectConfig>.Instance().GetEffectByItemID(id);

        Root_ = ISingleton<GameControl>.Instance().NatureRoot;
        ResourceName = effectModel.PrefabName;
        Interface_ = this;
        initPosition = pos;
        InitObj();
    }

    public override void InitObj()
    {
        if (Obj_ != null)
        {
            Obj_.transform.position = initPosition;
            Obj_.transform.localScale = new Vector3(1f, 1f, 1);
            DownloadCompleteHandleEvent();
        }
        else
        {
            // When no resource is found, only an info log is written, and the object is neither
            // parented nor activated.
            if (ISingleton<GameResourceManager>.Instance().GetEffectResource(ResourceName) != null)
            {
                Obj_ = GameObject.Instantiate(ISingleton<GameResourceManager>.Instance().GetEffectResource(ResourceName)) as GameObject;
                Obj_.transform.position = initPosition;
                Obj_.transform.localScale = new Vector3(1f, 1f, 1);
                DownloadCompleteHandleEvent();
            }
            else
            {
                Logger.Info("加载关卡错误：" + ResourceName);
            }
        }
    }

    public void DownloadCompleteHandleEvent()
    {
        Obj.transform.parent = Root_;
        // The parent is set first, so initPosition becomes a position relative to the nature root,
        // replacing the world position set in InitObj.
        Obj.transform.localPosition = initPosition;
        Delay = effectModel.Delay;
        if (ResourceName == "fx_se_baozha")
        {
            Obj.transform.localPosition = new Vector3(initPosition.x, initPosition.y, -400);
        }
        Obj.SetActive(true);
    }

    public override void Update()
    {
        base.Update();

        Delay -= Time.deltaTime;

        if (Delay <= 0)
        {
            Destroy();
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        ISingleton<GameObjectManager>.Instance().DeleteObject(this);
        GameObject.Destroy(Obj);
    }

    private Transform Root_;
    private EffectModel effectModel;
    private float Delay;
}
