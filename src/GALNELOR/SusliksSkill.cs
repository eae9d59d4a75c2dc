/*
 * Base behaviour for a burrowing boss piece. Subclasses run a per-frame state machine and call
 * these helpers. Each helper builds an FSM context and hands it to Owner.UpdateFSM, with lambdas
 * that run when the state enters, processes or exits. Init must run first, because it sets Owner,
 * which the FSM, flip and guide helpers need. Idle and skill timing use latched counters that the
 * caller must re-arm: KeepIdle counts up and VerifySkill counts down. A static flag, shared by
 * every instance, combines the round counters of three subclasses to tell whether the boss can be
 * killed in one round.
 */
using System;
using UnityEngine;

namespace GALNELOR
{
    public class SusliksSkill :MonoBehaviour
    {
        public bool SelfActive { get; set; }
        /// <summary>
        /// Read by the subclass Skill step: true ends the attack phase and sends the piece back
        /// down.
        /// </summary>
        public bool SuccessfulAttack { get; set; }
        /// <summary>
        /// Subclasses pass this to Guide every frame, and a change in it shows or hides the hint.
        /// </summary>
        public bool Attackable { get; set; }

        /// <summary>
        /// Effect id handed to EffectManager to play and release the hint effect on Owner.Obj.
        /// </summary>
        private const int kGuide = 7024;
        /// <summary>
        /// The last value Guide acted on, so the tips and the effect change only when the value
        /// flips.
        /// </summary>
        bool hasGuided = false;

        /// <summary>
        /// Set only by Init, and only when the object passed in is a SusliksObject; otherwise it
        /// stays null.
        /// </summary>
        protected SusliksObject Owner;
        protected Vector3 initPosition;
        protected Quaternion initRotation;
        protected Vector3 initScale;
        /// <summary>
        /// Both refer to the parent object: its transform, and an Animator found under it.
        /// </summary>
        protected Transform _transform;
        protected Animator _animator;

        // idle
        public float idleDuation;
        /// <summary>
        /// Seconds counted up by KeepIdle; idleState latches true once this reaches idleDuation.
        /// </summary>
        protected float idleTime;
        protected bool idleState;
        protected bool bornState;

        protected SusliksState state;

        // skill
        public int skillCount;
        /// <summary>
        /// Cooldown that VerifySkill counts skillTime down from after each launch.
        /// </summary>
        public float skillDuation;
        protected float skillTime;
        protected bool skillState;
        /// <summary>
        /// Number of launches done in the current phase, compared against skillCount.
        /// </summary>
        protected int skillIndex;

        /// <summary>
        /// Raised when the Born sequence finishes processing; the subclass Update then keeps
        /// requesting Idle until the FSM is in Idle.
        /// </summary>
        protected bool setIdle;

        /// <summary>
        /// Returns the hero's local position, or Vector2.zero when there is no hero.
        /// </summary>
        protected Vector2 FindActor()
        {
            if (ISingleton<GameDataManager>.Instance().Hero == null)
                return Vector2.zero;

            return ISingleton<GameDataManager>.Instance().Hero.Obj.transform.localPosition;
        }

        /// <summary>
        /// Walks every hole and passes the horizontal gap |hole.x - target.x| to the predicate,
        /// returning the last index it accepted. The result is 0 when nothing matches or the list
        /// is empty. A stateful predicate can keep a running best, as Warrior does to find the
        /// nearest hole.
        /// </summary>
        protected int PickHole(Vector2 target, Predicate<float> predicate)
        {
            var index = 0;
            for (int i = 0; i < MonoSingleton<SusliksManager>.Instance.holePositions.Count; ++i)
            {
                if (predicate(Math.Abs(MonoSingleton<SusliksManager>.Instance.holePositions[i].x - target.x)))
                {
                    index = i;
                }
            }
            return index;
        }

        /// <summary>
        /// Saves direction for DrillOutReady, which does the actual upward move; this call only
        /// starts the Out sequencer in the Launching state. drillStart is wired to the enter
        /// callback and drillDone to the exit callback. Always returns true.
        /// </summary>
        protected bool DrillOut(float direction, Action drillDone = null, Action drillStart = null)
        {
            _fDirection = direction;
            FSMLaunchingContext context = new FSMLaunchingContext();
            context.sequencerName = SequencerHelper.GetSusliksSequencerName(SequencerSusliksType.Out);
            context.OnEnterDone = () =>
            {
                if(drillStart != null)
                    drillStart();
            };
            context.OnExitDone = () =>
            {
                if (drillDone != null)
                    drillDone();
            };



            Owner.UpdateFSM(FSMStateSet.Launching, context);

            return true;
        }

        /// <summary>
        /// Single DoubleOut action in the Once state; the piece is raised by direction right after
        /// drillStart, once the action has entered.
        /// </summary>
        protected bool ImageDrillOut(float direction, Action drillDone = null, Action drillStart = null)
        {
            FSMOnceContext context = new FSMOnceContext();
            context.actionName = ActionHelper.DoubleOut;
            context.OnEnterDone = () =>
            {
                if (drillStart != null)
                    drillStart();
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + direction, transform.localPosition.z);

            };
            context.OnExitDone = () =>
            {

                if (drillDone != null)
                    drillDone();
            };


            Owner.UpdateFSM(FSMStateSet.Once, context);

            return true;
        }

        /// <summary>
        /// Runs the In sequencer and lowers the piece by direction only when the sequence exits,
        /// just before drillDone. Always returns false.
        /// </summary>
        protected bool DrillIn(float direction, Action drillDone = null)
        {
            FSMLaunchingContext context = new FSMLaunchingContext();
            context.sequencerName = SequencerHelper.GetSusliksSequencerName(SequencerSusliksType.In);
            context.OnExitDone = () =>
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - direction, transform.localPosition.z);

                    if (drillDone != null)
                        drillDone();
                };

            Owner.UpdateFSM(FSMStateSet.Launching, context);

            return false;
        }

        /// <summary>
        /// Once-state counterpart of DrillIn using DoubleInto: it lowers the piece by direction on
        /// exit, then calls drillDone.
        /// </summary>
        protected bool ImageDrillIn(float direction, Action drillDone = null)
        {
            FSMOnceContext context = new FSMOnceContext();
            context.actionName = ActionHelper.DoubleInto;
            context.OnExitDone = () =>
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - direction, transform.localPosition.z);

                    if (drillDone != null)
                        drillDone();
                };

            Owner.UpdateFSM(FSMStateSet.Once, context);

            return false;
        }

        /// <summary>
        /// The check runs before the add, so true arrives one frame after the total reaches
        /// idleDuation. With idleDuation 1 and 0.5 s frames the calls return false, false, then
        /// true. Once latched it stays true until the caller clears both idleTime and idleState.
        /// </summary>
        protected bool KeepIdle()
        {
            if (idleTime >= idleDuation)
                idleState = true;

            if (!idleState)
            {
                idleTime += Time.deltaTime;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Plays Taunt in the Provoke state; provokeDone runs on exit.
        /// </summary>
        protected void Provoke(Action provokeDone)
        {
            FSMProvokeContext context = new FSMProvokeContext();
            context.actionName = ActionHelper.Taunt;
            context.OnExitDone = provokeDone;

            Owner.UpdateFSM(FSMStateSet.Provoke, context);
        }

        /// <summary>
        /// bornState is set only by the subclass born callback, so this stays false until Born has
        /// exited.
        /// </summary>
        protected bool VerifyBorn()
        {
            return bornState;
        }

        /// <summary>
        /// Born state using Out, Taunt and Into as its start, main and end actions, and
        /// interrupting whatever is running. When processing ends it raises setIdle; on exit it
        /// calls bornDone.
        /// </summary>
        public virtual void Born(Action bornDone = null)
        {
            FSMBornContext context = new FSMBornContext();
            context.actionName = ActionHelper.Taunt;
            context.startActionName = ActionHelper.Out;
            context.endActionName = ActionHelper.Into;
            context.interrupt = true;
            context.OnProcessDone = () =>
                {
                    setIdle = true;
                };
            context.OnExitDone = bornDone;

            Owner.UpdateFSM(FSMStateSet.Born, context);
        }

        /// <summary>
        /// Clears skill progress and timers and restarts the state machine. It keeps bornState,
        /// setIdle and Attackable.
        /// </summary>
        public virtual void Reset()
        {
            skillIndex = 0;
            skillState = false;
            skillTime = 0;
            idleTime = 0;
            state = SusliksState.None;
        }

        /// <summary>
        /// Full return to the unborn state, so the subclass Update calls Born again on its next
        /// pass.
        /// </summary>
        public virtual void ReBorn()
        {
            setIdle = false;
            bornState = false;
            skillIndex = 0;
            skillState = false;
            skillTime = 0;
            idleTime = 0;
            Attackable = false;
            state = SusliksState.None;
        }

        /// <summary>
        /// Counts skillTime down on each call until it is at or below zero, then latches skillState
        /// true. Starting from 0, it passes at once.
        /// </summary>
        protected bool VerifySkill()
        {
            if (skillTime <= 0)
                skillState = true;

            if (!skillState)
            {
                skillTime -= Time.deltaTime;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the spawn pose; for a SusliksObject it also adopts the object as Owner, along
        /// with the parent's transform and Animator.
        /// </summary>
        public void Init(EnemyObject obj, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            initPosition = position;
            initRotation = rotation;
            initScale = scale;
            if (obj is SusliksObject)
            {
                Owner = obj as SusliksObject;
                _transform = transform.parent;
                _animator = transform.parent.GetComponentInChildren<Animator>();
            }
        }

        /// <summary>
        /// Flips when the target's x offset and the local x scale have opposite signs. For example,
        /// target x 2, own x 5 and scale 1 give -3 × 1 &lt; 0, so Owner.Flip runs.
        /// </summary>
        protected void Flip(Vector2 target)
        {
            if ((target.x - transform.position.x) * transform.localScale.x < 0)
                Owner.Flip();
        }

        /// <summary>
        /// Subclass hooks; by default there is no defence and the defence check fails.
        /// </summary>
        public virtual void Defence() { }
        public virtual bool VerifyDefence(GameObject player) { return false; }

        public virtual void ClearSkillEffect()
        {
            
        }

        #region 是否可以击杀

        protected BoxCollider2D collider;
        /// <summary>
        /// Static, so it is shared by every instance; VerifyKillBossOneRound accumulates into it
        /// and OnDestroy clears it.
        /// </summary>
        private static bool bOneRound = false;

        void Start()
        {
            // 初始化碰撞盒
            collider = GetComponent<BoxCollider2D>();
 
        }

        /// <summary>
        /// Stops Owner's sequencers, clears the shared flag and any skill effects, and returns the
        /// piece to the unborn state.
        /// </summary>
        void OnDestroy()
        {
             SequencerModule.StopAll(Owner);
            bOneRound = false;
            ClearSkillEffect();
            ReBorn();
     
        }

        /// <summary>
        /// Acts only when canHit changes. On true it shows the tip text for the concrete subclass
        /// for 2 seconds (empty for any other type) and plays the hint effect. On false it clears
        /// the tip and releases the effect.
        /// </summary>
        protected void Guide(bool canHit)
        {
            if (canHit == hasGuided)
            {
                return;
            }
            hasGuided = canHit;
            if (canHit)
            {
                string tips = string.Empty;
                if (this is SusliksWarriorSkill)
                {
                    tips = EnemyHelper.susliksWarrior;
                }
                else if (this is SusliksShooterSkill)
                {
                    tips = EnemyHelper.susliksShooter;
                }
                else if (this is SusliksMageSkill)
                {
                    tips = EnemyHelper.susliksMage;
                }
                Messenger.Broadcast(UIEventType.EN_UI_BOSS_TIPS, tips, 2f);
                MonoSingleton<EffectManager>.Instance.PlayEffect(kGuide, Owner.Obj);
            }
            else
            {
                Messenger.Broadcast(UIEventType.EN_UI_BOSS_TIPS, string.Empty, 2f);
                MonoSingleton<EffectManager>.Instance.ReleaseEffect(Owner.Obj, kGuide);
            }
        }
 		
        /// <summary>
        ///  是否可以击杀
        /// </summary>
        public bool VerifyKillBossOneRound()
        {
            // The result depends on call order. A Warrior call overwrites the flag with its own
            // round check and returns false. A Shooter call ANDs its check in and also returns
            // false. A Mage call ANDs its check in and returns the accumulated flag. So true needs
            // Warrior, then Shooter, then Mage, each with exactly one round.
            if (this is SusliksWarriorSkill)
            {
                SusliksWarriorSkill ss = (SusliksWarriorSkill)this;
                if (ss != null)
                {
                    bOneRound = ss.nWarriorSkillRound == 1;
                    return false;
                }
            }
            if (this is SusliksShooterSkill)
            {
                SusliksShooterSkill ss = (SusliksShooterSkill)this;
                if (ss != null)
                {
                    bOneRound = bOneRound && ss.nShooterSkillRound == 1;
                    return false;
                }

            }
            if (this is SusliksMageSkill)
            {
                SusliksMageSkill ss = (SusliksMageSkill)this;
                if (ss != null)
                {
                    bOneRound = bOneRound && ss.nMageSkillRound == 1;
                }

            }

            return bOneRound;
        }

        #endregion

        /// <summary>
        /// Vertical offset saved by DrillOut for DrillOutReady.
        /// </summary>
        float _fDirection = 0.0f;

        /// <summary>
        /// Raises the piece by the offset from the last DrillOut; DrillOut itself does not move it.
        /// </summary>
        public void DrillOutReady()
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + _fDirection, transform.localPosition.z);
        }
    }
}
