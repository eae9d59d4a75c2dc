/*
 * Base class for pickups. The constructor reads the model and data, picks the initial position
 * (shifted by v3Delta when GameControl's bInstance flag is set) and calls InitObj.
 * DownloadCompleteHandleEvent then parents the object under GoodsRoot, places it, attaches or
 * reuses an AIBehaviour pointed back at this object, and shows it. A hero contact runs the
 * subclass hook, hides the object and plays the pickup sound.
 */
using UnityEngine;

public class GoodsObject :BaseObject, GameInterface, TriggerEnter2DInterface
{ 
    private Transform Root_;
    public GoodsModel goodsModel;
     
    public GoodsObject(GoodsModel model, GoodsData data) : base ()
    {
        goodsModel = model;
        Interface_ = this;
        Root_ = ISingleton<GameControl>.Instance().GoodsRoot;
        base.ResourceName = model.PrefabName;
        initPosition = ISingleton<GameControl>.Instance().bInstance ? data.Position + ISingleton<GameControl>.Instance().v3Delta : data.Position;
        initRotation = data.Rotation;
        initScale = data.Scale;
        base.InitObj();
    }

    /// <summary>碰到后逻辑</summary>
    protected virtual void TreggerEnterWithHero()
    {
    }

    public virtual void TriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            // The hook runs before the object is hidden, so subclasses still see it active.
            this.TreggerEnterWithHero();
            //接触就消失
            this.Obj.gameObject.SetActive(false);
            //播放音效
            ISingleton<SoundManager>.Instance().PlayAudio("effect_get_prop", false, true);
        }
    }

    public void TriggerStay2D(Collider2D Obj) { }
    public void TriggerExit2D(Collider2D Obj) { }

    public void DownloadCompleteHandleEvent()
    {
        //加入根节点
        Obj.transform.parent = Root_;
        // Set after parenting, so the initial position is read relative to GoodsRoot.
        Obj.transform.localPosition = initPosition;

        //添加控件脚本
        AIBehaviour behaviour = Obj.GetComponent<AIBehaviour>();
        if (behaviour == null)
        {
            behaviour = Obj.AddComponent<AIBehaviour>();
        }
        // Points an existing or new AIBehaviour at this object, so a reused component is
        // retargeted rather than duplicated.
        behaviour._Interface = this;

        //显示
        Obj.SetActive(true);
    }

}
