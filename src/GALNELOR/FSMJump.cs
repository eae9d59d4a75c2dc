/*
 * Runs the jump state of an owner object. Verify requires an FSMJumpContext whose predicate
 * returns true, Start waits for an optional opening action, and Process then re-issues the jump
 * action. End plays either a closing action or a closing sequencer. hasEnd is cleared at the top
 * of every Process call, so End's finished result lasts only until the next Process tick, while
 * seqComplete gates the closing sequencer between End calls.
 */
using System;
using UnityEngine;

namespace GALNELOR
{
    internal class FSMJump : IFSMState
    {
        // actor 对象
        private readonly BaseObject owner;
    
        private int sequencerID;
        private SchedulerID timerID;
    
        /// <summary>
        /// True when no closing sequence is running. Enter sets it, End clears it before Play, and
        /// the completion callback sets it again.
        /// </summary>
        private bool seqComplete;
        private bool hasStarted;
        /// <summary>
        /// Set by the closing sequence's completion callback; cleared by Exit and by resetEndState.
        /// </summary>
        private bool hasEnd;
    
        public FSMJump(IFSM fsm)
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
    
        /// <summary>
        /// The predicate is invoked directly with no null test, so callers must supply one for
        /// entry to pass.
        /// </summary>
        public bool Verify(IFSMContext context)
        {
            if (context is FSMJumpContext)
            {
                if (((FSMJumpContext)context).predicate ())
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
    
            this.seqComplete = true;
        }
    
        public void Exit(IFSMContext context)
        {
            if (sequencerID != 0)
            {
                SequencerModule.Stop(owner, sequencerID);
            }
            if (owner.actor != null) {
                owner.actor.StopAction ();
            }
    
            sequencerID = 0;
            TimerID = null;
    
            seqComplete = false;
            hasStarted = false;
            hasEnd = false;
        }
    
        /// <summary>
        /// Only an opening action is supported here. Returns true once CrossFade accepts
        /// startActionName, false while it is refused, and true at once when the name is empty.
        /// </summary>
        public bool Start(IFSMContext context)
        {
            FSMJumpContext ctx = (FSMJumpContext)context;
    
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
    
            return true;
        }
    
        /// <summary>
        /// A closing action returns CrossFade's result. A closing sequence returns false while one
        /// runs; after its callback, the method returns true until hasEnd is reset, and otherwise
        /// it plays endSequencerName and returns false. For example, call 1 plays the sequence and
        /// returns false, calls during playback return false, and the first call after completion
        /// returns true.
        /// </summary>
        public bool End(IFSMContext context)
        {
            if (context is FSMJumpContext)
            {
                FSMJumpContext ctx = (FSMJumpContext)context;
    
                if (!string.IsNullOrEmpty(ctx.endActionName))
                {
                    return owner.actor.CrossFade(ctx.endActionName);
                }
                else if (!string.IsNullOrEmpty(ctx.endSequencerName))
                {
                    if (!this.seqComplete)
                    {
                        return false;
                    }

                    if (hasEnd) {
                        return true;
                    }

                    seqComplete = false;

                    SequencerProcessor seqProcessor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
                    System.Action<Sequencer> regCall = delegate (Sequencer sequencer) {
                        sequencerID = sequencer.uniqueID;
                    };
    
                    seqProcessor.Play(ctx.endSequencerName, regCall, delegate (Sequencer seq) {
                        seqComplete = true;
                        hasEnd = true;
                    });
                    return false;
                }
            }
            return true;
        }
    
        /// <summary>
        /// Clears hasEnd first on every tick, so the completion that End reports applies only to
        /// End calls made before the next Process.
        /// </summary>
        public void Process(IFSMContext context)
        {
            resetEndState ();
            if (context is FSMJumpContext)
            {
                if(!Start(context))
                    return ;
    
                FSMJumpContext ctx = (FSMJumpContext)context;
                if (!string.IsNullOrEmpty(ctx.actionName))
                {
                    owner.actor.CrossFade(ctx.actionName, 0f);
                }
            }
        }

        /// <summary>
        /// Public so that callers other than Process can clear the closing-sequence result.
        /// </summary>
        public void resetEndState()
        {
            hasEnd = false;
        }
        #endregion
    
    }
}
