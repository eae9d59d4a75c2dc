/*
 * Tracks the bear boss's life as the number of BearSkill conditions and reacts to kill broadcasts.
 * Each accepted hit lowers that count, advances the skill stage and announces what is left, then
 * plays either a hit reaction or a dead sequence whose exit handler hides the boss and adds score.
 * Listeners are registered after the model loads and removed in Destroy. SetChildProp restores
 * life and skill state, OnStartUse shows the boss, and the bKillBossByPinocchio flag links
 * OnStartUse to hero changes.
 */
using System;


using UnityEngine;




using LitJson;
using UnityEngine.UI;
using GALNELOR;

class BearObject : EnemyObject
{
    BearSkill bearSkill;
    //熊boss血量，直接用个数决定个数
    int blood;

    /// <summary>
    /// Set by OnStartUse when the hero's Id is 1001 and cleared by any hero change, so the
    /// achievement needs the same hero from enabling to the kill.
    /// </summary>
    bool bKillBossByPinocchio;


    public BearObject(EnemyModel model, EnemyData data)
       : base(model, data)
    { }


    public override void InitObj()
    {
        Interface_ = this;
        base.InitObj();
    }

    public override void DownloadCompleteHandleEvent()
    {
        bearSkill = Obj.transform.Find("Attack").GetComponent<BearSkill>();
        if (bearSkill != null)
        {
            bearSkill.Init(this, Root_.TransformPoint(initPosition), initRotation, initScale);
            if (bearSkill.conditions != null)
            {
                // One life per condition; without conditions blood keeps its default 0 and the
                // first accepted hit kills.
                blood = bearSkill.conditions.Length;

            }
        }


        Obj.transform.parent = Root_;
        Obj.transform.localPosition = initPosition;
        AIBehaviour controller = Obj.GetComponent<AIBehaviour>();
        if (controller == null)
        {
            controller = Obj.AddComponent<AIBehaviour>();
        }
        controller._Interface = this;
        controller._AniInterface = this;

        _tansform = Obj.transform;
        _Animator = _tansform.GetComponentInChildren<Animator>();
        actor = Obj_.GetComponent<GALNELOR.Actor>();
        if (actor == null)
        {
            actor = Obj_.GetComponentInChildren<GALNELOR.Actor>();
        }
        if (actor != null)
        {
            actor.Owner = this;
        }

        Messenger.AddListener<EnemyObject, GameObject, OperationStateCode>(AttackEnemyCallBack, SystemEventType.EN_KILL_ENEMY);

        Messenger.AddListener(OnStartUse, SystemEventType.EN_ON_BOSS_ENABLE);

        Messenger.AddListener(OnChangeHero, SystemEventType.EN_HERO_CHANGE);




        // Stays hidden until EN_ON_BOSS_ENABLE runs OnStartUse.
        Obj.SetActive(false);
        hasChanged = true;

    }

    public override void Destroy()
    {
        base.Destroy();
        // Removes every listener added after loading, so a destroyed boss no longer reacts to
        // kill, enable or hero-change broadcasts.
        Messenger.RemoveListener<EnemyObject, GameObject, OperationStateCode>(AttackEnemyCallBack, SystemEventType.EN_KILL_ENEMY);


        Messenger.RemoveListener(OnStartUse, SystemEventType.EN_ON_BOSS_ENABLE);

        Messenger.RemoveListener(OnChangeHero, SystemEventType.EN_HERO_CHANGE);


    }
    public override void Update()
    {

    }
    //怪物被击中
    private void AttackEnemyCallBack(EnemyObject arg1, GameObject player, OperationStateCode skillCode)
    {
        // The kill event goes out for every enemy; only hits on this instance count.
        if (arg1 != this)
            return;

        if (!bearSkill.IsCanHit)
        {
            return;
        }

        // Closing the hit window first means repeated broadcasts cost one life until IsCanHit is
        // set true again.
        bearSkill.IsCanHit = false;


        blood--;
        //任务走到哪一个阶段
        bearSkill.Index++;

        // Sends the remaining life; with three conditions the first hit sends Hit with 2.
        Messenger.Broadcast<EnemyBossTrigger, int>(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Hit, blood);


        if (blood <= 0)
        {
            _IsDead = true;

            FSMDeadContext context = new FSMDeadContext();
            context.interrupt = true;
            context.sequencerName = SequencerHelper.GetBearSequencerName(SequencerBearType.Dead);
            // Release, death broadcasts, hiding and score wait until the dead state exits, not the
            // moment of the final hit.
            context.OnExitDone = () =>
            {

                Messenger.Broadcast(SystemEventType.EN_ON_BOSS_RELEASE);

                Messenger.Broadcast(SystemEventType.EN_ON_BOSS_DEATH);

                Messenger.Broadcast<EnemyBossTrigger,int>(SystemEventType.EN_ON_BOSS_TRIGGER,EnemyBossTrigger.Dead,blood);


                bearSkill.ClearSkillEffect();
                Obj.SetActive(false);
                //自己控制死亡了，那么就唤起加分
                GameDataManager.Instance().AddScore(_model.Score);


            };
            UpdateFSM(FSMStateSet.Dead, context);

            // Checked right after the final hit, so a later hero change cannot affect this award.
            if (bKillBossByPinocchio)
            {
                UserInfoMgr.Instance().SetAchievementState(46, AchievementGetType.kCanGet);
            }
            

        }
        else
        {
            // A surviving boss plays the Hit action in the responsing state instead.
            FSMResponsingContext context = new FSMResponsingContext();
            context.actionName = ActionHelper.Hit;
            context.interrupt = true;


            UpdateFSM(FSMStateSet.Responsing, context);


        }

    }
    //碰撞进入处理
    public override void TriggerEnter2D(Collider2D collider)
    {

    }


    public override void SetChildProp()
    {
        // Restores full life and the first stage, using the same count as at load.
        blood = bearSkill.conditions != null ? bearSkill.conditions.Length : 0;
        bearSkill.Index = 0;
        bearSkill.ResetParams();
        bearSkill.ResetPosition();
        //移除技能的效果
        bearSkill.ClearSkillEffect();
        bearSkill.BearBorn();


    }

    void OnStartUse()
    {
        // Born carries the current blood, which is full only if loading or SetChildProp has set
        // it.
        Messenger.Broadcast<EnemyBossTrigger, int>(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Born,blood);


        Obj.gameObject.SetActive(true);


        if (GameDataManager.Instance().Hero.Model.Id == 1001)
        {
            bKillBossByPinocchio = true;
        }


        bearSkill.BearBorn();


    }

    public override void OnEventPost(string eventName, string[] context)
    {
        if (bearSkill != null)
        {
            bearSkill.InitLollipop();
        }
    }

    void OnChangeHero()
    {
        // Eligibility returns only when OnStartUse next runs with hero 1001.
        bKillBossByPinocchio = false;
    }
}
