/*
 * Crossfades the context's actionName and sends the owner to Idle, with a new FSMIdleContext, one
 * frame after a successful crossfade; when the crossfade fails it calls OnProcess instead. Verify
 * accepts every context and Start always succeeds. When an action name is set, End crossfades
 * again and returns the result. Enter and Exit run the context's OnEnterDone and OnExitDone
 * callbacks, and Exit also stops the actor's action.
 */
using UnityEngine;

namespace GALNELOR
{
	internal class FSMResponse : IFSMState
	{
		private readonly BaseObject owner;
		private IFSM fsm;
		private SchedulerID timerID;
		private int sequencerID;

		public FSMResponse(IFSM fsm)
		{
			this.fsm = fsm;
			this.owner = fsm.Owner;

			// NextTimer stops the held ID on every assignment, so the field starts as InvalidID
			// rather than null.
			this.timerID = SchedulerID.InvalidID;
			this.sequencerID = 0;
		}

		/// <summary>
		/// The setter stops the held timer before replacing it. Enter and Exit assign InvalidID to
		/// cancel whatever timer is pending.
		/// </summary>
		private SchedulerID NextTimer
		{
			get
			{
				return this.timerID;
			}
			set
			{
				GameTimerScheduler<GameTimerScheduler>.Stop(this.timerID, false);
				this.timerID = value;
			}
		}

		public T GetOwner<T>() where T : BaseObject
		{
			return this.owner as T;
		}

		public bool Verify(IFSMContext context)
		{
			return true;
		}

		public void Enter(IFSMContext context)
		{
			this.NextTimer = SchedulerID.InvalidID;

            // The context is cast directly, so Enter and Exit require an FSMResponsingContext even
            // though Verify accepts any context.
            var c = (FSMResponsingContext)(context);
            if (c.OnEnterDone != null) { c.OnEnterDone(); }
		}

		public void Exit(IFSMContext context)
		{
			this.NextTimer = SchedulerID.InvalidID;
			this.sequencerID = 0;
			if (this.sequencerID != 0)
			{
				SequencerModule.Stop(this.owner, this.sequencerID, false);
			}
			if (this.owner.actor != null)
			{
				this.owner.actor.StopAction();
			}

            var c = (FSMResponsingContext)(context);
            if (c.OnExitDone != null) { c.OnExitDone(); }
        }

        public bool Start(IFSMContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns the CrossFade result when an action name is set, and true for any other context
        /// or an empty name.
        /// </summary>
        public bool End(IFSMContext context)
        {
			if (context is FSMResponsingContext)
			{
                var c = (FSMResponsingContext)(context);
                if (!string.IsNullOrEmpty(c.actionName))
                {
                    return this.owner.actor.CrossFade(c.actionName);
                }
            }
			return true;

		}

        public void Process(IFSMContext context)
        {
            if (context is FSMResponsingContext)
            {
                var c = (FSMResponsingContext)(context);
                if (!string.IsNullOrEmpty(c.actionName))
                {
                    bool success = this.owner.actor.CrossFade(c.actionName);
                    // On success the switch to Idle waits one frame through FrameScheduler. On
                    // failure the context's OnProcess runs, and a later Process call can try the
                    // crossfade again.
                    if (success)
                    {
                        FrameScheduler<FrameScheduler>.Start(1, delegate ()
                        {
                            this.owner.UpdateFSM(FSMStateSet.Idle, new FSMIdleContext());
                        });
                    }
                    else
                    {
                        if (c.OnProcess != null) { c.OnProcess(); }
                    }
                }
            }
        }
	}
}
