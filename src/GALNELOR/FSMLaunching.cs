/*
 * Plays a named sequencer chain or crossfades a named action for the owner, then returns the owner
 * to Idle. Enter cancels the held timer, stops the actor's tweens, runs OnEnterDone and sets
 * seqComplete. Each Process call starts the sequencer only while seqComplete is true. OnSkillCast
 * then asks the processor for the next sequencer after each one finishes, until none plays. The
 * onPlay callbacks record the running sequencer's uniqueID so that Exit can stop it. Every switch
 * to Idle is deferred by one frame through FrameScheduler.
 */
using System;
using UnityEngine;


namespace GALNELOR
{
	internal class FSMLaunching : IFSMState
	{
		private readonly BaseObject owner;
		/// <summary>
		/// 当前正在播放的 sequencerID
		/// </summary>
		private int sequencerID;
		private SchedulerID timerID;
		/// <summary>
		/// True while no sequencer started by this state is running. Process uses it as a gate so
		/// that repeated calls do not start the sequencer again.
		/// </summary>
		private bool seqComplete;

		public FSMLaunching(IFSM fsm)
		{
			this.owner = fsm.Owner;
			this.sequencerID = 0;
		}

		/// <summary>
		/// The setter stops the previously held game timer before storing the new ID, so assigning
		/// null in Enter and Exit cancels any pending timer.
		/// </summary>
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

		/// <summary>
		/// Accepts only an FSMLaunchingContext whose predicate is either null or returns true; any
		/// other context type is rejected.
		/// </summary>
		public bool Verify(IFSMContext context)
		{
			if (context is FSMLaunchingContext)
			{
				var c = (FSMLaunchingContext)context;
				if (c.predicate == null || c.predicate())
				{
					return true;
				}
			}
			return false;
		}

		public void Enter(IFSMContext context)
		{
			this.TimerID = null;

			Actor actor = this.owner.actor;
			if (actor != null)
			{
				actor.StopTweens();
			}

			var c = (FSMLaunchingContext)(context);
			if (c.OnEnterDone != null) { c.OnEnterDone(); }
			// Opens the gate so that the first Process call may start the sequencer.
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
			var c = (FSMLaunchingContext)(context);
			if (c.OnExitDone != null) { c.OnExitDone(); }

			this.sequencerID = 0;
			this.TimerID = null;
			seqComplete = false;
		}

		public bool Start(IFSMContext context)
		{
			return true;
		}

		public bool End(IFSMContext context)
		{
			return true;
		}

		public void Process(IFSMContext context)
		{
			if (context is FSMLaunchingContext)
			{
                var c = (FSMLaunchingContext)(context);
                SequencerProcessor processor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
                Action<Sequencer> onPlay = delegate (Sequencer sequencer)
                {
                    sequencerID = sequencer.uniqueID;
                };

				// While a chain is running, this returns early. The completion of each sequencer
				// is routed to OnSkillCast, together with the same context.
				if (!string.IsNullOrEmpty(c.sequencerName))
				{
					if (!this.seqComplete)
						return;
					this.seqComplete = false;
                    processor.Play(c.sequencerName, onPlay, seq => OnSkillCast(seq, context));
				}
				// Runs independently of the sequencer branch above. A successful CrossFade
				// schedules the switch to Idle one frame later instead of changing state inside
				// Process.
				if (!string.IsNullOrEmpty(c.actionName))
				{
					bool success = this.owner.actor.CrossFade(c.actionName);
					if (success)
					{
						FrameScheduler<FrameScheduler>.Start(1, delegate ()
						{
							this.owner.UpdateFSM(FSMStateSet.Idle, null);
						});
					}
				}
			}
		}
        /// <summary>
        /// Completion callback for each sequencer in the chain. It asks the processor to play the
        /// sequencer after seq and registers itself as that sequencer's completion callback too.
        /// When PlayNext fails, or sequencerID is still 0, the gate reopens and Idle is entered on
        /// the next frame.
        /// </summary>
        private void OnSkillCast(Sequencer seq, IFSMContext context)
        {
            //播放下一个
            if (seq == null)
                return;
            SequencerProcessor processor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);

            Action<Sequencer> onPlay = delegate (Sequencer sequencer)
            {
                sequencerID = sequencer.uniqueID;
            };


            bool success = processor.PlayNext(seq.uniqueID, onPlay, sequen => OnSkillCast(sequen, context));
            if (!success || sequencerID == 0)
            {
                FrameScheduler<FrameScheduler>.Start(1, delegate ()
                {
                    this.seqComplete = true;
                    this.owner.UpdateFSM(FSMStateSet.Idle, null);
                });
            }
        }
    }
}
