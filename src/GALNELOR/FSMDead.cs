/*
 * Plays the death action and an optional death sequencer for an owner object, and signals
 * completion through the context's OnExitDone. Verify, Start and End always return true. Enter
 * resets the per-entry sequencer state that Process and Exit use.
 */
using System;
using UnityEngine;

namespace GALNELOR
{
    internal class FSMDead : IFSMState
    {
        // actor 对象
        private readonly BaseObject owner;
        private readonly IFSM fsm;
    
        private SchedulerID timerID;
        private int sequencerID;
        private bool sequencerStarted;
    
        public FSMDead(IFSM fsm)
        {
            this.fsm = fsm;
            owner = fsm.Owner;
    
            timerID = SchedulerID.InvalidID;
        }

        #region implement interface IFSMState
        public T GetOwner<T>() where T : BaseObject
        {
            return owner as T;
        }
    
        public bool Verify(IFSMContext context)
        {
            return true;
        }
    
        public void Enter(IFSMContext context)
        {
            // Allows Process to launch the death sequence again for this entry.
            sequencerID = 0;
            sequencerStarted = false;
        }
    
        public bool Start(IFSMContext context)
        {
            return true;
        }
    
        public void Exit(IFSMContext context)
        {
            // Stops the death sequence only if its registration callback has reported an ID.
            if (sequencerID != 0)
            {
                SequencerModule.Stop(owner, sequencerID);
            }
    
            sequencerID = 0;
        }
    
        public bool End(IFSMContext context)
        {
            return true;
        }
    
        /// <summary>
        /// OnExitDone fires on each tick where CrossFade accepts actionName, and again when the
        /// sequence completes. The sequence itself plays at most once per entry because
        /// sequencerStarted is set before Play.
        /// </summary>
        public void Process(IFSMContext context)
        {
            if(context is FSMDeadContext)
            {
                FSMDeadContext ctx = (FSMDeadContext)context;
    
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
    
                if (!sequencerStarted && !string.IsNullOrEmpty(ctx.sequencerName))
                {
                    sequencerStarted = true;
                    SequencerProcessor seqProcessor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
                    System.Action<Sequencer> regCall = delegate(Sequencer sequencer)
                    {
                        sequencerID = sequencer.uniqueID;
                    };
    
                    seqProcessor.Play(ctx.sequencerName, regCall, delegate(Sequencer seq)
                    {
                        if (ctx.OnExitDone != null)
                        {
                            ctx.OnExitDone();
                        }
                    });
                }
            }
        }
        #endregion
    
    }
}
