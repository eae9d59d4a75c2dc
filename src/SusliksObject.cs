/*
 * Wires a burrowing enemy into the scene once its asset loads, keeps it hidden until the
 * boss-enable event, then shows it and asks the shared SusliksManager to spawn. Kill-enemy events
 * aimed at this instance either make SusliksSkill defend or mark the enemy dead, remove it from
 * the manager and may set an achievement state. Touching the Hero while attackable broadcasts a
 * hero kill. Destroy resets the manager and removes the listeners added at load.
 */
using UnityEngine;
using GALNELOR;

public class SusliksObject : EnemyObject
{
	public SusliksSkill susliksSkill;

    public SusliksObject(EnemyModel model, EnemyData data)
        :base(model,data)
    {
		
	}

	public override void DownloadCompleteHandleEvent()
	{
		Obj.transform.parent = Root_;
		Obj.transform.localPosition = initPosition;

		susliksSkill = Obj.GetComponent<SusliksSkill>();
		if(susliksSkill != null)
		{
			susliksSkill.Init(this,initPosition,initRotation,initScale);
		}

		AIBehaviour behaviour = Obj.GetComponent<AIBehaviour>();
		if(behaviour == null)
		{
			behaviour = Obj.AddComponent<AIBehaviour>();
		}
		behaviour._Interface = this;
		behaviour._AniInterface = this;

		// The Actor may sit on a child object, so the search falls back to children.
		actor = Obj_.GetComponent<Actor>();
		if(actor == null)
		{
			actor = Obj_.GetComponentInChildren<Actor>();
		}
		if(actor != null)
		{
			actor.Owner = this;
		}
        _tansform = Obj.transform;
        _Animator = _tansform.GetComponent<Animator>();
        MonoSingleton<SusliksManager>.Instance.AddObject(this);

        // Listeners are added only after susliksSkill is assigned, because both handlers use it.
        Messenger.AddListener<EnemyObject, GameObject, OperationStateCode>(AttackEnemyCallBack, SystemEventType.EN_KILL_ENEMY);
        Messenger.AddListener(OnStartUse, SystemEventType.EN_ON_BOSS_ENABLE);
        // Starts hidden; OnStartUse makes it visible when the boss is enabled.
        Obj.SetActive(false);
		hasChanged = true;
	}

    void AttackEnemyCallBack(EnemyObject arg1, GameObject player, OperationStateCode skillCode)
    {
        // The kill-enemy event reaches every listening enemy, so only hits on this instance are
        // handled.
        if (arg1 != this)
        {
            return;
        }
        // Hits while not attackable are ignored.
        if (susliksSkill.Attackable)
        {
            if (susliksSkill.VerifyDefence(player))
            {
                susliksSkill.Defence();
            }
            else
            {
                _IsDead = true;
                if (susliksSkill != null)
                {
                    // Clearing Attackable makes later hits and hero contact do nothing.
                    susliksSkill.Attackable = false;
                }
                if (susliksSkill.VerifyKillBossOneRound())
                {
                    ISingleton<UserInfoMgr>.Instance().SetAchievementState(45, AchievementGetType.kCanGet);
                }
                MonoSingleton<SusliksManager>.Instance.RemoveObject(this);
            }
        }
    }

    public override void Update()
	{
        // Only the Dead and Defence states are advanced each frame here.
        if (CurrentFSMState == FSMStateSet.Dead)
        {
            UpdateFSM(FSMStateSet.Dead, CurrentContext);
        }
        if (CurrentFSMState == FSMStateSet.Defence)
        {
            UpdateFSM(FSMStateSet.Defence, CurrentContext);
        }
	}

	public override void Destroy()
	{
		base.Destroy();
		// Destroying this object also empties and resets the shared manager.
		MonoSingleton<SusliksManager>.Instance.Clear();
        MonoSingleton<SusliksManager>.Instance.Reset();
        // These removals match the listeners added in DownloadCompleteHandleEvent.
        Messenger.RemoveListener<EnemyObject, GameObject, OperationStateCode>(AttackEnemyCallBack, SystemEventType.EN_KILL_ENEMY);
        Messenger.RemoveListener(OnStartUse, SystemEventType.EN_ON_BOSS_ENABLE);
    }

    public override void TriggerEnter2D(Collider2D collider)
    {
        base.TriggerEnter2D(collider);
        // The hero dies only while this enemy is attackable, and SuccessfulAttack records that it
        // did.
        if (collider.gameObject.CompareTag("Hero") && susliksSkill != null && susliksSkill.Attackable)
        {
            Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
            susliksSkill.SuccessfulAttack = true;
        }
    }

    public override void SetChildProp()
    {
        susliksSkill.ReBorn();
        susliksSkill.ClearSkillEffect();
        MonoSingleton<SusliksManager>.Instance.Reset();
        // A respawn starts only if the object is already visible, which is after the boss-enable
        // event.
        if (Obj.gameObject.activeInHierarchy)
        {
            MonoSingleton<SusliksManager>.Instance.Born();
        }
    }

    void OnStartUse()
    {
        Obj.gameObject.SetActive(true);
        MonoSingleton<SusliksManager>.Instance.Born();
    }

    public void Dead(Action exitDone = null)
    {
        FSMDeadContext context = new FSMDeadContext();
        context.interrupt = true;
        context.actionName = ActionHelper.Die;
        // Once the die action finishes, the object is hidden and the optional callback runs.
        context.OnExitDone = () =>
        {
            Obj.SetActive(false);
            if (exitDone != null)
            {
                exitDone();
            }
        };
        UpdateFSM(FSMStateSet.Dead, context);
    }

    public override void OnEventPost(string eventName, string[] context)
    {
        // The warrior variant attacks on every posted event, whatever its name.
        if (susliksSkill is SusliksWarriorSkill)
        {
            SusliksWarriorSkill warriorSkill = susliksSkill as SusliksWarriorSkill;
            warriorSkill.Attack();
        }
        if (eventName == "DrillOutReady")
        {
            susliksSkill.DrillOutReady();
        }
    }
}
