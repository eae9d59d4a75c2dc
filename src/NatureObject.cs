/*
 * A nature object placed in a level from the scene's nature list (a plain one for any type without a
 * class of its own). It is parented under NatureRoot, forwards its trigger contacts through an
 * AIBehaviour, and hears the two events meant for nature objects: the hit of a hero's attack or a
 * projectile (EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, sent with or without the hero) and a blast
 * (EN_BOOM_NATURE from BombTrigger). Each event names its object, and only that one reacts: a hit
 * breaks it when the table marks it destroyable (a bomb lights its fuse instead), a blast breaks it
 * (or sets off a bomb at once when the blast chains). Breaking plays the row's effect and hides it;
 * Reset (on revive) shows it again where it was placed.
 */
using UnityEngine;

public class NatureObject : BaseObject, GameInterface, TriggerEnter2DInterface
{
    protected Transform Root_;
    public NatureModel natureModel;

    /// <summary>被击中时点燃引线（炸弹），连锁爆炸时立即爆炸</summary>
    protected bool _IsCanBoomOut;

    private bool _bInitListener = false;

    /// <summary>站在上面时是否可以切换英雄</summary>
    public bool IsCanChangePlayer { get; protected set; }

    public NatureObject(NatureModel model, NatureData data) : base()
    {
        natureModel = model;
        IsCanChangePlayer = true;
        Interface_ = this;
        Root_ = ISingleton<GameControl>.Instance().NatureRoot;
        base.ResourceName = model.PrefabName;
        initPosition = ISingleton<GameControl>.Instance().bInstance ? data.Position + ISingleton<GameControl>.Instance().v3Delta : data.Position;
        initRotation = data.Rotation;
        initScale = data.Scale;
        base.InitObj();
    }

    public void DownloadCompleteHandleEvent()
    {
        //加入根节点
        Obj.transform.parent = Root_;
        Obj.transform.localPosition = initPosition;

        //添加控件脚本
        AIBehaviour behaviour = Obj.GetComponent<AIBehaviour>();
        if (behaviour == null)
        {
            behaviour = Obj.AddComponent<AIBehaviour>();
        }
        behaviour._Interface = this;

        AddListener();

        //Reset 时回到初始位置
        hasChanged = true;
        Obj.SetActive(true);
    }

    #region TriggerEnter2DInterface
    public virtual void TriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            CallCollisionHero(collider.gameObject);
        }
    }

    public virtual void TriggerStay2D(Collider2D collider) { }
    public virtual void TriggerExit2D(Collider2D collider) { }
    #endregion

    /// <summary>英雄碰到后逻辑：可拾取的物件被捡起</summary>
    protected virtual void CallCollisionHero(GameObject obj)
    {
        if (natureModel.IsPickup)
        {
            Obj.SetActive(false);
            ISingleton<SoundManager>.Instance().PlayAudio("effect_get_prop", false, true);
        }
    }

    /// <summary>被英雄攻击或子弹击中，from 是攻击者的位置</summary>
    protected virtual void OnAttacked(Vector3 from)
    {
        if (_IsCanBoomOut || natureModel.IsDestroy)
        {
            CallBackDestroy();
        }
    }

    /// <summary>被炸到</summary>
    protected virtual void BoomOutEnd(float time)
    {
        CallBackDestroy();
    }

    /// <summary>打碎：播放特效并隐藏</summary>
    public virtual void CallBackDestroy()
    {
        if (!Obj.activeSelf)
        {
            return;
        }
        if (natureModel.EffectID != 0)
        {
            EffectObject effect = new EffectObject(natureModel.EffectID, Obj.transform.localPosition);
            ISingleton<GameObjectManager>.Instance().AddAction(effect, 0);
        }
        Obj.SetActive(false);
        ISingleton<SoundManager>.Instance().PlayAudio("effect_smash", false, true);
        //一次攻击打碎物件数量的成就
        ISingleton<UserInfoMgr>.Instance().BrokenNatureObj++;
    }

    public override void Reset()
    {
        base.Reset();
        hasChanged = true;
    }

    public override void SetChildProp()
    {
        base.SetChildProp();
        AddListener();
        Obj.SetActive(true);
    }

    public override void Destroy()
    {
        base.Destroy();
        RemoveListener();
    }

    #region EventListen
    private void AddListener()
    {
        if (_bInitListener) return;
        _bInitListener = true;

        Messenger.AddListener<NatureObject>(OnCollisionEvent, SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT);
        Messenger.AddListener<NatureObject, HeroObject>(OnCollisionEventWithHero, SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT);
        Messenger.AddListener<NatureObject, float, bool>(OnBoomNature, SystemEventType.EN_BOOM_NATURE);
    }

    private void RemoveListener()
    {
        if (!_bInitListener) return;
        _bInitListener = false;

        Messenger.RemoveListener<NatureObject>(OnCollisionEvent, SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT);
        Messenger.RemoveListener<NatureObject, HeroObject>(OnCollisionEventWithHero, SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT);
        Messenger.RemoveListener<NatureObject, float, bool>(OnBoomNature, SystemEventType.EN_BOOM_NATURE);
    }

    //子弹击中（攻击者是当前英雄）
    private void OnCollisionEvent(NatureObject no)
    {
        if (no != this || !Obj.activeInHierarchy)
        {
            return;
        }
        OnAttacked(ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position);
    }

    //英雄攻击或冲刺撞到
    private void OnCollisionEventWithHero(NatureObject no, HeroObject hero)
    {
        if (no != this || !Obj.activeInHierarchy)
        {
            return;
        }
        OnAttacked(hero.Obj.transform.position);
    }

    //爆炸波及：连锁爆炸时炸弹立即爆炸，英雄的爆炸只点燃引线
    private void OnBoomNature(NatureObject no, float time, bool isContinue)
    {
        if (no != this || !Obj.activeInHierarchy)
        {
            return;
        }
        if (_IsCanBoomOut && !isContinue)
        {
            CallBackDestroy();
            return;
        }
        BoomOutEnd(time);
    }
    #endregion
}
