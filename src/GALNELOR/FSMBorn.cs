/*
 * Plays the spawn step of an owner object and then hands the owner to the Idle state. Process
 * first drives Start, which waits on an opening action or sequencer. It then plays the main action
 * or sequencer; on completion it calls OnProcessDone and, through FrameScheduler, switches the
 * owner's FSM to FSMStateSet.Idle with a default FSMIdleContext. Verify always accepts.
 * seqComplete and sequencerID are shared between the methods and the completion callbacks.
 */
using System;
using UnityEngine;

namespace GALNELOR
{
    internal class FSMBorn : IFSMState
    {
        // actor 对象
        private readonly BaseObject owner;
        private readonly IFSM fsm;
    
        private int sequencerID;
        private SchedulerID timerID;
    
        private bool seqComplete;
        private bool hasStarted;
    
        public FSMBorn(IFSM fsm)
        {
            this.fsm = fsm;
            owner = fsm.Owner;
    
            timerID = SchedulerID.InvalidID;
            sequencerID = 0;
        }
    
        /// <summary>
        /// Assigning stops the timer currently held before storing the new one; Exit uses this to
        /// stop any pending timer.
        /// </summary>
        private SchedulerID NextTimer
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
        /// Entry is never refused, whatever the context.
        /// </summary>
        public bool Verify(IFSMContext context)
        {
            return true;
        }
    
        public void Enter(IFSMContext context)
        {
            if (context is FSMBornContext)
            {
                FSMBornContext ctx = (FSMBornContext)context;
                if (ctx.OnEnterDone != null)
                {
                    ctx.OnEnterDone();
                }
            }
    
            // Resets the start flag and opens the sequence gate, so each entry replays the opening
            // step.
            hasStarted = false;
            seqComplete = true;
        }
    
        /// <summary>
        /// Returns true once the opening action has been accepted or the opening sequence's
        /// callback has fired, and false while waiting. Returns true at once when neither start
        /// name is set.
        /// </summary>
        public bool Start(IFSMContext context)
        {
            FSMBornContext ctx = (FSMBornContext)context;
            if(hasStarted)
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
        /// For an FSMBornContext, stops the tracked sequencer and forgets its ID, then returns
        /// CrossFade's result for endActionName. Other context types, and an empty endActionName,
        /// return true.
        /// </summary>
        public bool End(IFSMContext context)
        {
            if(context is FSMBornContext)
            {
                SequencerModule.Stop(owner, sequencerID);
    
                sequencerID = 0;
    
                FSMBornContext ctx = (FSMBornContext)context;
                if (!string.IsNullOrEmpty(ctx.endActionName))
                {
                    return owner.actor.CrossFade(ctx.endActionName);
                }
            }
    
            return true;
        }
    
        public void Exit(IFSMContext context)
        {
            NextTimer = SchedulerID.InvalidID;
    
            FSMBornContext ctx = (FSMBornContext)context;
            if (ctx.OnExitDone != null)
            {
                ctx.OnExitDone();
            }
    
            // Stops through the owner's SequencerProcessor rather than SequencerModule, and only
            // when a sequence has registered an ID.
            if (sequencerID != 0)
            {
                SequencerProcessor seqProcessor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
                seqProcessor.Stop(sequencerID);
                sequencerID = 0;
            }
        }
    
        /// <summary>
        /// If actionName is set and CrossFade accepts it, OnProcessDone fires and the switch to
        /// Idle is scheduled; if CrossFade refuses, it is tried again on later ticks. sequencerName
        /// is played only while seqComplete is true, and its completion callback performs the same
        /// OnProcessDone call and Idle switch.
        /// </summary>
        public void Process(IFSMContext context)
        {
            if(context is FSMBornContext)
            {
                if (!Start(context))
                    return;
    
                FSMBornContext ctx = (FSMBornContext)context;
                if (!string.IsNullOrEmpty(ctx.actionName))
                {
                    if (owner.actor.CrossFade(ctx.actionName))
                    {
                        if (ctx.OnProcessDone != null)
                        {
                            ctx.OnProcessDone();
                        }
                        // The switch to Idle is deferred through FrameScheduler instead of
                        // happening inside this Process call, and seqComplete is reopened just
                        // before the state changes.
                        FrameScheduler.Start(1, () =>
                        {
                            seqComplete = true;
                            owner.UpdateFSM(FSMStateSet.Idle, default(FSMIdleContext));
                        });
                    }
                }
    
                if (!string.IsNullOrEmpty(ctx.sequencerName) && seqComplete)
                {
                    // Closing the gate stops later ticks from replaying the sequence while it
                    // runs; only the deferred callback below reopens it.
                    seqComplete = false;
                    SequencerProcessor seqProcessor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
                    System.Action<Sequencer> regCall = delegate(Sequencer sequencer)
                    {
                        sequencerID = sequencer.uniqueID;
                    };
    
                    seqProcessor.Play(ctx.sequencerName, regCall, delegate(Sequencer seq)
                        {
                            if (ctx.OnProcessDone != null)
                            {
                                ctx.OnProcessDone();
                            }
                            FrameScheduler.Start(1, () =>
                                {
                                    seqComplete = true;
                                    owner.UpdateFSM(FSMStateSet.Idle, default(FSMIdleContext));
                                });
                        });
                }
            }
        }
        #endregion
    
    }
}
