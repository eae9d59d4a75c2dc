/*
 * Wraps the hero's game object on the view side. The constructor loads the prefab through InitObj
 * and caches its box collider, the circle collider on the Magnet child and the Model child
 * transform. DownloadCompleteHandleEvent must run once the object exists: it parents the object
 * under the hero root, leaves it inactive, fetches the CharacterBehavior, PhysicsController and
 * Actor components, and subscribes to the kill-hero and hero-dead events that Destroy later
 * removes. TriggerEnter2D decides what a contact means: body or skill-dash states and stomps kill
 * enemies, other enemy contacts damage the hero, and box contacts are rebroadcast for levers.
 * Damage spends a ReturnLifes prop first if one is held.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using GALNELOR;

/// <summary>
/// 表示游戏上的角色对象，游戏里的显示对象。是游戏实体的视图层
/// </summary>
public class HeroObject : BaseObject, GameInterface, TriggerEnter2DInterface
{
    public HeroObject(HeroModel model, Vector3 position)
    {
        IsHeroDashAttack = false;

        Interface_ = this;
        Root_ = ISingleton<GameControl>.Instance().HeroRoot;

        ResourceName = model.PrefabName;

        Model = model;
        initPosition = position;
        initScale = Vector3.one;

        InitObj();

        if (Obj != null)
        {
            BoxColliderObj = Obj.GetComponent<BoxCollider2D>();
        }
        // The Magnet child is optional; without it CircleColliderObj stays null and
        // OnUseMagnetProp does nothing.
        Transform spring = Obj.transform.FindChild("Magnet");
        if (spring != null)
        {
            CircleColliderObj = spring.GetComponent<CircleCollider2D>();
        }

        // Kept for ChangeModelPosition and resetModelPosition, which move only this child and
        // leave the root where physics puts it.
        tfHeroModel = Obj.transform.FindChild("Model").transform;
    }

    public bool IsHeroDashAttack { get; set; }

    #region 属性

    private Transform Root_;

    protected PlayerBounds _PlayerBounds;
    /// <summary>
    /// Subtracted from the stomp threshold in TriggerEnter2D, so a contact that overlaps slightly
    /// still counts as landing on top.
    /// </summary>
    public float LossLenth = 30f;   //允许踩怪的高度误差

    /// <summary>
    /// Player and Controller stay null until DownloadCompleteHandleEvent fills them, and the
    /// methods below that use them depend on it having run.
    /// </summary>
    public CharacterBehavior Player;
    public PhysicsController Controller;
    public HeroModel Model;

    protected BoxCollider2D BoxColliderObj;
    protected CircleCollider2D CircleColliderObj;

    #endregion

    #region 生命周期

    public void DownloadCompleteHandleEvent()
    {
        Obj.transform.parent = Root_;
        // Once parented, the hero sits at the root's origin in x and y with a local z of -10.
        Obj.transform.localPosition = new Vector3(0f, 0f, -10f);

        Player = Obj.GetComponent<CharacterBehavior>();
        Controller = Obj.GetComponent<PhysicsController>();

        // The object is left inactive, and the prop methods check activeSelf, so they do nothing
        // until it is activated.
        Obj.SetActive(false);

        Player.HeroInterface = this;

        // The Actor may sit on the root or on a child; the root is tried first, and Owner is set
        // only when one is found.
        this.actor = Obj_.GetComponent<Actor>();
        if (this.actor == null)
        {
            this.actor = Obj_.GetComponentInChildren<Actor>();
        }
        if (this.actor != null)
        {
            this.actor.Owner = this;
        }

        // These subscriptions pair with the removals in Destroy.
        Messenger.AddListener<HeroObject>(this.GetDamageToHero, SystemEventType.EN_KILL_HERO);
        Messenger.AddListener(this.HeroDead, SystemEventType.EN_HERO_DEAD);
    }

    public override void Update()
    {
        base.Update();

        // Releasing H applies the magnet prop and releasing G the invincibility prop.
        if (Input.GetKeyUp(KeyCode.H))
        {
            Debug.Log("吸收!");
            OnUseMagnetProp();
        }
        if (Input.GetKeyUp(KeyCode.G))
        {
            Debug.Log("无敌!");
            OnUseInvincibleProp();
        }
    }

    #region TriggerEnter2DInterface TriggerStay2DInterface TriggerExit2DInterface

    public virtual void TriggerEnter2D(Collider2D collider)
    {
        // When IsHeroDashAttack is set, enemy contacts skip this branch and fall to the dash/body
        // check below, which reacts only to nature tags.
        if (collider.gameObject.CompareTag("Enemy") && !IsHeroDashAttack)
        {
            // In body or skill-dash state any touched enemy is killed outright, with no stomp test
            // and no damage.
            if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState ||
                ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.SkillDashing)
            {
                Messenger.Broadcast<EnemyObject, GameObject, OperationStateCode>(SystemEventType.EN_KILL_ENEMY, 
                    ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject), 
                    Obj_, OperationStateCode.ScJumpAttack);
                return;
            }

            if (BoxColliderObj == null)
            {
                BoxColliderObj = Obj.GetComponent<BoxCollider2D>();
            }
            
            //用两个对象的中心点的距离来估算，是否是头顶被踩。
            EnemyObject enemyObj = ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject);
            // Dead enemies are ignored so they cannot hurt the hero; an enemy with no registered
            // object passes this check, fails the stomp test and so deals damage.
            if (enemyObj != null && enemyObj.IsDead)
            {
                return;
            }

            Vector2 trampledHeight = BoxColliderObj.bounds.center - collider.bounds.center;
            // A stomp needs the hero's centre to be higher than the enemy's by more than half of
            // both heights minus LossLenth. E.g. with enemy height 100, hero height 120 and
            // LossLenth 30 the threshold is 50 + 60 - 30 = 80, so a gap of 90 stomps and 70 hurts.
            // Enemies without IsCanStepOnDead always hurt.
            if (trampledHeight.y > (collider.bounds.size.y / 2f + BoxColliderObj.bounds.size.y / 2f - LossLenth) && enemyObj != null && enemyObj.IsCanStepOnDead)//踩怪
            {
                enemyObj.IsStepOnDead = true;
                Messenger.Broadcast<EnemyObject, GameObject, OperationStateCode>(SystemEventType.EN_KILL_ENEMY, enemyObj, Obj_, OperationStateCode.ScJumpEnemy);
                //当英雄处于冲刺状态时，跳跃高度不变
                if (!ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Dashing)
                {
                    // A bounce of v = sqrt(2 g h) reaches KillEnemyToHeight; e.g. height 200 and
                    // gravity -1000 give sqrt(400000), about 632.
                    Controller.SetVerticalForce(Mathf.Sqrt(2f * Player.BehaviorParameters.KillEnemyToHeight * Mathf.Abs(Controller.Parameters.Gravity)));
                }

                ISingleton<SoundManager>.Instance().PlayAudio("effect_trample_enemy", false, true);

                // Dashing ends on a stomp and the controller parameters reset, after the bounce
                // was already skipped because Dashing was still true.
                if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Dashing)
                {
                    ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Dashing = false;
                    ISingleton<GameDataManager>.Instance().Hero.Controller.ResetParameters();
                }
            }
            else
            {
                //扣血
                GetDamageToHero(this);
            }
        }
        else if (ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Dashing|| ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsBodyState)
        {            
            if (collider.gameObject.CompareTag("Nature"))
            {
                Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT,
                   ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject), this);
            }    
            else if(collider.gameObject.CompareTag("NatureParent"))
            {
                // A NatureParent collider stands for its parent object, which is what the lookup
                // receives.
                Messenger.Broadcast<NatureObject, HeroObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT,
                   ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.transform.parent.gameObject), this);
            }
        }

        // This is a separate if, so it runs for every contact whatever the branches above did.
        if (collider.tag == "Box" || collider.tag == "MoveBox")
        {
            Messenger.Broadcast<GameObject, GameObject>(SystemEventType.EN_LEVER_COLLIDER_ENTER, this.Obj, collider.gameObject);
        }
    }

    public virtual void TriggerStay2D(Collider2D colloder)
    {
    }

    public virtual void TriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Box" || collider.tag == "MoveBox")
        {
            Messenger.Broadcast<GameObject, GameObject>(SystemEventType.EN_LEVER_COLLIDER_EXIT, this.Obj, collider.gameObject);
        }
    }

    #endregion

    /// <summary>
    /// Reached both from TriggerEnter2D and through the kill-hero event; it acts only when the
    /// argument is this hero and IsCanHit holds.
    /// </summary>
    void GetDamageToHero(HeroObject hero)
    {
        if (!this.Player.BehaviorState.IsCanHit)
        {
            return;
        }

        if (hero == this)   //敌人伤害到英雄
        {
            // A ReturnLifes prop absorbs the hit: one is spent, the UI refreshes, two seconds of
            // invincibility start and an effect plays, and no blood is lost.
            if (ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.ReturnLifes).nNum > 0)
            {
                PropInfo prop = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.ReturnLifes);
                prop.nNum--;
                ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.ReturnLifes, prop);
                Messenger.Broadcast(UIEventType.EN_UI_REFREASH_PROP);

                if (hero == this)
                {
                    Player.Invincible(2f);
                }
                GALNELOR.MonoSingleton<GALNELOR.EffectManager>.Instance.ReleaseEffect(this.Obj, 9101);
                GALNELOR.MonoSingleton<GALNELOR.EffectManager>.Instance.PlayEffect(9101, this.Obj);
                return;
            }
            else {

                // With no prop, the jump UI ends, any dash is forced out (LightGodSkill's
                // CloseAttack listens for this), the hit is marked, two seconds of invincibility
                // start and one blood is subtracted.
                Messenger.Broadcast(UIEventType.EN_UI_JUMP_END);
                Messenger.Broadcast(UIEventType.EN_UI_JUMP_END, true);
                Messenger.Broadcast(SystemEventType.EN_HERO_DASH_OUT);
                Player.BehaviorState.IsHit = true;
                Player.Invincible(2f);
                ISingleton<SoundManager>.Instance().PlayAudio("effect_hero_injured", false, true);
                ISingleton<GameDataManager>.Instance().SubBlood(1);
                Player.ResetSpeedHero();
                Player.PlayerHurtHandle();
            }
        }

        // Logged only when no prop was spent, including calls for another hero.
        Logger.Info("受到伤害");
    }

    void HeroDead()
    {
        Player.PlayingDeadAni();
    }

    public override void Destroy()
    {
        // Unregisters from the object manager and removes the two handlers added in
        // DownloadCompleteHandleEvent.
        base.Destroy();
        ISingleton<GameObjectManager>.Instance().DeleteObject(this);
        Messenger.RemoveListener<HeroObject>(this.GetDamageToHero, SystemEventType.EN_KILL_HERO);
        Messenger.RemoveListener(this.HeroDead, SystemEventType.EN_HERO_DEAD);
    }

    #endregion

    #region 道具效果

    //磁铁
    public void OnUseMagnetProp()
    {
        // The Magnet collider is enabled for five seconds, and the callback given to Magnet
        // disables it again.
        if (CircleColliderObj != null && Obj.activeSelf)
        {
            GALNELOR.MonoSingleton<GALNELOR.EffectManager>.Instance.ReleaseEffect(this.Obj, 9102);
            GALNELOR.MonoSingleton<GALNELOR.EffectManager>.Instance.PlayEffect(9102, this.Obj);

            CircleColliderObj.enabled = true;
            this.Player.Magnet(5f, () =>
            {
                CircleColliderObj.enabled = false;
                return;
            });
        }
    }

    //无敌
    public void OnUseInvincibleProp()
    {
        if (Obj.activeSelf)
        {
            GALNELOR.MonoSingleton<GALNELOR.EffectManager>.Instance.ReleaseEffect(this.Obj, 9103);
            GALNELOR.MonoSingleton<GALNELOR.EffectManager>.Instance.PlayEffect(9103, this.Obj);
            // Five seconds of invincibility, against two after a hit.
            Player.Invincible(5f);
        }
    }

    #endregion

    public void ChangeHeroPosition(Vector3 v3Position)
    {
        Player.CloseForce();
        // The position is local to the hero root set in DownloadCompleteHandleEvent.
        this.Obj.transform.localPosition = v3Position;
        this.Player.Reset();
    }

    /// <summary>
    /// The base does nothing; hero subclasses override it to start their attack state machines.
    /// </summary>
    public virtual void StartAttack(HeroStateType stateType)
    {
        return;
    }

    #region 宠物模型位置调整

    /* 原大小420*480 ，游戏时缩小两倍，现在适应战斗力画面，在变形后需要追加下面位置调整*/
    protected Vector3 vecModelOffset = new Vector3(30f, 0f, -500f);

    /// <summary>
    /// ChangeModelPosition moves this child to vecModelOffset (30, 0, -500 by default, 35 in
    /// LittleRedCapObject), and resetModelPosition returns it to zero.
    /// </summary>
    protected Transform tfHeroModel = null;//用来调整英雄相对位置

    public virtual void ChangeModelPosition()
    {
        if (tfHeroModel != null)
        {
            tfHeroModel.transform.localPosition = vecModelOffset;
        }
    }

    public void resetModelPosition()
    {
        if (tfHeroModel != null)
        {
            tfHeroModel.transform.localPosition = Vector3.zero;
        }
    }

    #endregion

}
