/*
 * Crossfades an optional action and plays an optional sequencer for the owner, switching to Idle
 * with a new FSMIdleContext when either one takes effect. Verify accepts every context. End
 * returns seqComplete, which is false while a sequencer started here is still running and again
 * after Exit.
 */
using System;
using UnityEngine;

namespace GALNELOR
{
	internal class FSMLongIdle : IFSMState
	{
		private readonly BaseObject owner;
		private int sequencerID;
		private SchedulerID timerID;
		private bool seqComplete;
		private bool hasStarted;

		public FSMLongIdle(IFSM fsm)
		{
			this.owner = fsm.Owner;
			this.sequencerID = 0;
		}

		private SchedulerID TimerID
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
			this.TimerID = null;

			Actor actor = this.owner.actor;
			if (actor != null)
			{
				actor.StopTweens();
			}
			seqComplete = true;
		}

		public void Exit(IFSMContext context)
		{
			if (this.sequencerID != 0)
			{
				SequencerModule.Stop(this.owner, this.sequencerID, false);
			}
			if (this.owner.actor != null)
			{
				this.owner.actor.StopAction();
			}

			this.sequencerID = 0;
			this.TimerID = null;
			seqComplete = false;
			hasStarted = false;
		}

		public bool Start(IFSMContext context)
		{
			return true;
		}

		public bool End(IFSMContext context)
		{
			return seqComplete;
		}

		public void Process(IFSMContext context)
		{
			// Start always returns true here, so this block runs on every call. The context is
			// cast directly, so any other context type throws InvalidCastException.
			if (Start(context))
			{
				var c = (FSMLongIdleContext)context;
				// A successful crossfade requests Idle at once, before the sequencer branch below
				// is evaluated.
				if (!string.IsNullOrEmpty(c.actionName) && this.owner.actor.CrossFade(c.actionName))
					this.owner.UpdateFSM(FSMStateSet.Idle, new FSMIdleContext());

				if (!string.IsNullOrEmpty(c.sequencerName))
				{
					// The gate is set by Enter and by the completion callback, which also sends
					// the owner to Idle. Closing it before Play keeps later calls from restarting
					// the sequencer.
					if (!this.seqComplete)
						return;
					this.seqComplete = false;
					SequencerProcessor processor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
					Action<Sequencer> onPlay = delegate (Sequencer sequencer)
					{
						sequencerID = sequencer.uniqueID;
					};
					if (!string.IsNullOrEmpty(c.sequencerName))
						processor.Play(c.sequencerName, onPlay, seq =>
                        {
                            seqComplete = true;
                            this.owner.UpdateFSM(FSMStateSet.Idle, new FSMIdleContext());
                        });
				}
			}
		}
	}
}
