/*
 * Runs the flying state of an owner object through the shared sequenced-state lifecycle. Verify
 * filters on context type and predicate, and Enter cancels timers and tweens and calls
 * OnEnterDone. Process is gated by Start's opening step, then repeats the flying action, calls
 * OnProcess and loops sequencerName. End runs a closing action or closing sequencer, and Exit
 * tears everything down and calls OnExitDone. State is shared between the methods and the
 * completion callbacks passed to SequencerProcessor.Play.
 */
using UnityEngine;

namespace GALNELOR
{
    internal class FSMFlying : IFSMState
    {
        private readonly BaseObject owner;
    
        /// <summary>
        /// The latest ID reported by Play's registration callback; 0 when no sequence is tracked.
        /// Exit stops by this ID only when it is non-zero.
        /// </summary>
        private int sequencerID;
        private SchedulerID timerID;
    
        /// <summary>
        /// Gate for the opening and looping sequences: true means Start or Process may call Play.
        /// </summary>
        private bool seqComplete;
        /// <summary>
        /// Gate for the closing sequence in End; its completion callback reopens it together with
        /// setting hasEnded.
        /// </summary>
        private bool endSeqComplete;
        private bool hasStarted;
        private bool hasEnded;
    
        public FSMFlying(IFSM fsm)
        {
            this.owner = fsm.Owner;
    
            sequencerID = 0;
        }

        /// <summary>
        /// The setter stops whatever timer is held before storing the new value, so assigning null
        /// in Enter and Exit cancels a pending timer.
        /// </summary>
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
    
        /// <summary>
        /// Only an FSMFlyingContext can enter, and only if its predicate is null or returns true.
        /// </summary>
        public bool Verify(IFSMContext context)
        {
            if (context is FSMFlyingContext)
            {
                FSMFlyingContext ctx = (FSMFlyingContext)context;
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
    
            FSMFlyingContext ctx = (FSMFlyingContext)context;
            if (ctx.OnEnterDone != null)
            {
                ctx.OnEnterDone();
            }
    
            // Opens both gates for this entry; Exit closes seqComplete again.
            seqComplete = true;
            endSeqComplete = true;
        }
    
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
    
            FSMFlyingContext ctx = (FSMFlyingContext)context;
            if (ctx.OnExitDone != null)
            {
                ctx.OnExitDone();
            }
    
            sequencerID = 0;
            TimerID = null;
    
            seqComplete = false;
            hasStarted = false;
            hasEnded = false;
        }
    
        /// <summary>
        /// Returns true when the opening step is finished or absent. An opening sequence is
        /// launched on the first call; later calls return false until the callback sets hasStarted,
        /// and every call after that returns true.
        /// </summary>
        public bool Start(IFSMContext context)
        {
            FSMFlyingContext ctx = (FSMFlyingContext)context;
    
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
    
                // Closed before Play so that ticks arriving during playback do not start a second
                // copy.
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
        /// Returns true once closed. endActionName returns CrossFade's result. endSequencerName
        /// stops the tracked sequencer, plays the closing sequence and returns false until its
        /// callback sets hasEnded. With no closing name, or a context of another type, it returns
        /// true.
        /// </summary>
        public bool End(IFSMContext context)
        {
            if (hasEnded)
                return true;
    
            if (context is FSMFlyingContext)
            {
                FSMFlyingContext ctx = (FSMFlyingContext)context;
    
                if (!string.IsNullOrEmpty(ctx.endActionName))
                {
                    return owner.actor.CrossFade(ctx.endActionName);
                }
                else if (!string.IsNullOrEmpty(ctx.endSequencerName))
                {
                    if (!endSeqComplete)
                        return false;
    
                    // Stops the looping sequencer started in Process before the closing sequence
                    // takes over sequencerID.
                    SequencerModule.Stop(owner, sequencerID);
    
                    sequencerID = 0;
    
                    endSeqComplete = false;
    
                    SequencerProcessor seqProcessor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
                    System.Action<Sequencer> regCall = delegate(Sequencer sequencer)
                    {
                        sequencerID = sequencer.uniqueID;
                    };
    
                    seqProcessor.Play(ctx.endSequencerName, regCall, delegate(Sequencer seq)
                    {
                        hasEnded = true;
                        endSeqComplete = true;
                    });
                    return false;
                }
            }
    
            return true;
        }
    
        /// <summary>
        /// After Start reports true, every tick crossfades actionName and calls OnProcess.
        /// sequencerName is launched again each time the previous run completes, so it repeats for
        /// as long as the state is processed.
        /// </summary>
        public void Process(IFSMContext context)
        {
            if (Start(context))
            {
                FSMFlyingContext ctx = (FSMFlyingContext)context;
    
                if (!string.IsNullOrEmpty(ctx.actionName))
                {
                    owner.actor.CrossFade(ctx.actionName, 0f);
                }
    
                if (ctx.OnProcess != null)
                {
                    ctx.OnProcess();
                }
    
                if (!string.IsNullOrEmpty(ctx.sequencerName))
                {
                    // The previous run is unfinished; leave it running until its callback reopens
                    // the gate.
                    if (!seqComplete)
                        return;
    
                    seqComplete = false;
    
                    SequencerProcessor seqProcessor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
                    System.Action<Sequencer> regCall = delegate(Sequencer sequencer)
                    {
                        sequencerID = sequencer.uniqueID;
                    };
    
                    seqProcessor.Play(ctx.sequencerName, regCall, delegate(Sequencer seq)
                    {
                        seqComplete = true;
                    });
                    return;
                }
            }
        }
    
        #endregion
    
    }
}
