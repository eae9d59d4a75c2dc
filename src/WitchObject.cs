/*
 * Boss enemy with three blood points and three crystals. It stays hidden until the boss-enable
 * event, then shows itself and starts its skill. Crystal-hit events with index 2 drain blood, or
 * spend spare crystals once blood is down to 1, each time broadcasting notices and playing a hit
 * sequence. Losing the last blood point starts a death sequence that hides the boss and adds
 * score. Listeners are added when loading completes and removed in Destroy.
 */
using GALNELOR;
using UnityEngine;

public class WitchObject : EnemyObject
{
    bool _bHit = false;
    private int blood = 3;
    private GALNELOR.WitchSkill witchSkill;

    private int _nCrystalNum = 3; // 钻石个数

    public WitchObject(EnemyModel model, EnemyData data)
        :
        base(model, data)
    {
    }

    public int Blood
    {
        get { return blood; }
    }

    public bool IsHit
    {
        get { return _bHit; }
    }

    /// <summary>
    /// The skill lives on the child named Attack and receives the spawn point in world space
    /// through TransformPoint.
    /// </summary>
    public override void DownloadCompleteHandleEvent()
    {
        Obj.transform.parent = Root_;
        Obj.transform.localPosition = initPosition;

        // 初始化技能
        witchSkill = Obj.transform.Find("Attack").GetComponent<GALNELOR.WitchSkill>();
        if (witchSkill != null)
            witchSkill.Init(this, Root_.TransformPoint(initPosition), initRotation, initScale);

        actor = Obj_.GetComponent<Actor>();
        if (actor == null)
            actor = Obj_.GetComponentInChildren<Actor>();

        if (actor != null)
            actor.Owner = this;

        //注册监听
        Messenger.AddListener(OnStartUse, SystemEventType.EN_ON_BOSS_ENABLE);
        //注册BOSS受击事件处理
        Messenger.AddListener<int, GameObject>(WitchCrystalHitCallBack, SystemEventType.EN_WITCH_CRYSTAL_HIT);
        // Hidden until OnStartUse.
        Obj.SetActive(false);
    }

    public override void Destroy()
    {
        base.Destroy();
        Messenger.RemoveListener(OnStartUse, SystemEventType.EN_ON_BOSS_ENABLE);
        Messenger.RemoveListener<int, GameObject>(WitchCrystalHitCallBack, SystemEventType.EN_WITCH_CRYSTAL_HIT);
    }

    // 和熊一样只在OnStartUse时显示：EnemyObject.Update会在Boss区域锁定之前就显示她
    public override void Update()
    {
    }

    /// <summary>
    /// Announces Born with the current blood, then shows the object and starts its skill.
    /// </summary>
    private void OnStartUse()
    {
        Messenger.Broadcast<EnemyBossTrigger, int>(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Born, blood);
        Obj.gameObject.SetActive(true);
        witchSkill.WitchBorn();
    }

    /// <summary>
    /// Only index 2 counts. Starting at blood 3, the first two hits lower blood to 2 and 1 (stages
    /// 1 and 2). The next two spend crystals 3→2→1 without losing blood. The fifth drops blood to 0
    /// (stage 3) and starts the death sequence.
    /// </summary>
    private void WitchCrystalHitCallBack(int nIndex, GameObject go)
    {
        if (nIndex == 2)
        {
            if (blood <= 1 && _nCrystalNum > 1)
            {
                NGUIDebug.Log("钻石破碎");
                _nCrystalNum--;
                Hit();
                return;
            }
   
            blood--;
                
            Messenger.Broadcast<int>(SystemEventType.EN_WITCH_STAGE_CHANGE, 3 - blood);
            Messenger.Broadcast<EnemyBossTrigger, int>(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Hit, blood);

            if (blood <= 0)
            {
                witchSkill.Release();

                _IsDead = true;

                FSMDeadContext context = new FSMDeadContext();
                context.interrupt = true;
                context.sequencerName = SequencerHelper.GetWitchSequencerName(SequencerWitchType.Dead);
                context.OnExitDone = () =>
                {
                    Messenger.Broadcast(SystemEventType.EN_ON_BOSS_RELEASE);
                    Messenger.Broadcast(SystemEventType.EN_ON_BOSS_DEATH);
                    Messenger.Broadcast<EnemyBossTrigger, int>(SystemEventType.EN_ON_BOSS_TRIGGER, EnemyBossTrigger.Dead, blood);
                    Obj.SetActive(false);
                    ISingleton<GameDataManager>.Instance().AddScore(_model.Score);
                };
                UpdateFSM(FSMStateSet.Dead, context);
            }
            else
            { 
                Hit();
            }  
        }
    }
    /// <summary>
    /// _bHit stays true from the hit until the mutex sequence's process callback clears it.
    /// </summary>
    private void Hit()
    {
        _bHit = true;
        FSMMutexContext context = new FSMMutexContext();
        context.sequencerName = SequencerHelper.GetWitchSequencerName(SequencerWitchType.Hit);
        context.OnProcess = () => { _bHit = false; };
        UpdateFSM(FSMStateSet.Mutex, context);
    }

}
