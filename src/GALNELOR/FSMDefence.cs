/*
 * Runs the defence state of an owner object. Process waits for Start to finish an opening action
 * or sequencer, then crossfades actionName and calls the context's OnExitDone whenever CrossFade
 * accepts it. Verify checks the context type and predicate, and Enter clears tweens and timers and
 * opens the sequence gate. End always reports done, and Exit stops the sequencer and action
 * without calling any context callback.
 */
using UnityEngine;

namespace GALNELOR
{
    internal class FSMDefence : IFSMState
    {
        private readonly BaseObject owner;
    
        private int sequencerID;
        private SchedulerID timerID;
    
        /// <summary>
        /// True when no opening sequence is running. Enter sets it, Play's completion callback
        /// restores it, and Exit clears it.
        /// </summary>
        private bool seqComplete;
        private bool hasStarted;
    
        public FSMDefence(IFSM fsm)
        {
            this.owner = fsm.Owner;
    
            sequencerID = 0;
        }

        private SchedulerID TimerID
        {
            get { return timerID; }
            set
            {
                GameTimerScheduler.Stop(timerID);
                timerID = value;
            }
        }

        #region implement interface IFSMState
        public T GetOwner<T>() where T : BaseObject
        {
            return owner as T;
        }
    
        public bool Verify(IFSMContext context)
        {
            if (context is FSMDefenceContext)
            {
                FSMDefenceContext ctx = (FSMDefenceContext)context;
                if (ctx.predicate == null || ctx.predicate())
                {
                    return true;
                }
            }
    
            return false;
        }
    
        public void Enter(IFSMContext context)
        {
            TimerID = null;
    
            Actor actor = owner.actor;
            if (actor != null)
            {
                actor.StopTweens();
            }
    
            FSMDefenceContext ctx = (FSMDefenceContext)context;
            if (ctx.OnEnterDone != null)
            {
                ctx.OnEnterDone();
            }
    
            seqComplete = true;
        }
    
        /// <summary>
        /// Clears the flags so the next Enter replays the opening step.
        /// </summary>
        public void Exit(IFSMContext context)
        {
            if (sequencerID != 0)
            {
                SequencerModule.Stop(owner, sequencerID);
            }
    
            if (owner.actor != null)
            {
                owner.actor.StopAction();
            }
    
            sequencerID = 0;
            TimerID = null;
    
            seqComplete = false;
            hasStarted = false;
        }
    
        /// <summary>
        /// Returns true once the opening action is accepted or the opening sequence has completed.
        /// While that sequence runs, every call returns false; with no opening step, the method
        /// returns true.
        /// </summary>
        public bool Start(IFSMContext context)
        {
            FSMDefenceContext ctx = (FSMDefenceContext)context;
    
            if (hasStarted)
                return true;
    
            if (!string.IsNullOrEmpty(ctx.startActionName))
            {
                if (owner.actor.CrossFade(ctx.startActionName))
                {
                    hasStarted = true;
                    return true;
                }
                return false;
            }
            else if (!string.IsNullOrEmpty(ctx.startSequencerName))
            {
                if (!seqComplete)
                    return false;
    
                seqComplete = false;
    
                SequencerProcessor seqProcessor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
                System.Action<Sequencer> regCall = delegate(Sequencer sequencer)
                {
                    sequencerID = sequencer.uniqueID;
                };
    
                seqProcessor.Play(ctx.startSequencerName, regCall, delegate(Sequencer seq)
                {
                    hasStarted = true;
                    seqComplete = true;
                });
    
                return false;
            }
            return true;
        }
    
        /// <summary>
        /// The defence state has no closing step.
        /// </summary>
        public bool End(IFSMContext context)
        {
            return true;
        }
    
        /// <summary>
        /// OnExitDone is invoked here, on each tick where CrossFade accepts actionName, rather than
        /// from Exit.
        /// </summary>
        public void Process(IFSMContext context)
        {
            if (Start(context))
            {
                FSMDefenceContext ctx = (FSMDefenceContext)context;
    
                if (!string.IsNullOrEmpty(ctx.actionName))
                {
                    if (owner.actor.CrossFade(ctx.actionName))
                    {
                        if (ctx.OnExitDone != null)
                        {
                            ctx.OnExitDone();
                        }
                    }
                }
            }
        }
        #endregion
    
    }
}
