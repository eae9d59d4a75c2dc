/*
 * Runs in three phases. Start plays an optional start action or start sequencer. Process repeats
 * the main action, invokes OnProcess and plays the main sequencer. End plays an optional end
 * action or end sequencer. The flags hasStarted and hasEnded latch when the start and end phases
 * finish. seqComplete gates both the start and main sequencers, and endSeqComplete gates the end
 * sequencer. Enter and Exit call none of the context's callbacks. Exit stops the recorded
 * sequencer and the actor's action, then clears all flags.
 */
using System;
using UnityEngine;

namespace GALNELOR
{
	internal class FSMMutex : IFSMState
	{
		private readonly BaseObject owner;
		/// <summary>
		/// 当前正在播放的 sequencerID
		/// </summary>
		private int sequencerID;
		private SchedulerID timerID;
		private bool seqComplete;
		private bool endSeqComplete;
		private bool hasStarted;
		private bool hasEnded;

		public FSMMutex(IFSM fsm)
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

		/// <summary>
		/// Rejects any context that is not an FSMMutexContext, and any whose predicate is set and
		/// returns false.
		/// </summary>
		public bool Verify(IFSMContext context)
		{
			if (context is FSMMutexContext)
			{
				var c = (FSMMutexContext)context;
				if (c.predicate == null || c.predicate())
				{
					return true;
				}
				return false;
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
			seqComplete = true;
			endSeqComplete = true;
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
			hasEnded = false;
			// Clearing this too means End cannot start the end sequencer again until Enter sets
			// it.
			endSeqComplete = false;
		}

		/// <summary>
		/// Returns true once the start phase is done. A start action must CrossFade successfully,
		/// which latches hasStarted; a failure returns false and the action is retried on the next
		/// call. A start sequencer is played once, and Start returns false until the sequencer's
		/// completion sets hasStarted. With no start names, Start returns true at once.
		/// </summary>
		public bool Start(IFSMContext context)
		{
			var c = (FSMMutexContext)context;
			if (hasStarted)
				return true;

			if (!string.IsNullOrEmpty(c.startActionName))
			{
				if (owner.actor.CrossFade(c.startActionName))
				{
					hasStarted = true;
					return true;
				}
			}
			else if (!string.IsNullOrEmpty(c.startSequencerName))
			{
				if (!this.seqComplete)
					return false;

				this.seqComplete = false;
				SequencerProcessor processor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
				Action<Sequencer> onPlay = delegate (Sequencer sequencer)
				{
					sequencerID = sequencer.uniqueID;
				};
				processor.Play(c.startSequencerName, onPlay, seq =>
				{
					hasStarted = true;
					seqComplete = true;
				});
			}
			else { return true; }

			return false;
		}

		/// <summary>
		/// Finishes at once when hasEnded is set or no end name applies. An end action returns the
		/// CrossFade result on each call without latching. An end sequencer is played once behind
		/// endSeqComplete, and End returns false until its completion sets hasEnded.
		/// </summary>
		public bool End(IFSMContext context)
		{
			if (hasEnded)
				return true;

			if (context is FSMMutexContext)
			{
				var c = (FSMMutexContext)context;
				if (!string.IsNullOrEmpty(c.endActionName))
				{
					return owner.actor.CrossFade(c.endActionName);
				}
				else if (!string.IsNullOrEmpty(c.endSequencerName))
				{
					if (!this.endSeqComplete)
						return false;
					this.endSeqComplete = false;
					// Stops the recorded sequencer only when one exists, so that the end sequencer
					// takes its place and onPlay records the new ID.
					if (this.sequencerID != 0)
					{
						SequencerModule.Stop(this.owner, this.sequencerID, false);
						this.sequencerID = 0;
					}
					SequencerProcessor processor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
					Action<Sequencer> onPlay = delegate (Sequencer sequencer)
					{
						sequencerID = sequencer.uniqueID;
					};
					processor.Play(c.endSequencerName, onPlay, seq =>
					{
						hasEnded = true;
						endSeqComplete = true;
					});
					return false;
				}
			}

			return true;
		}

		public void Process(IFSMContext context)
		{
			if (Start(context))
			{
				var c = (FSMMutexContext)(context);
				if (!string.IsNullOrEmpty(c.actionName))
				{
					// Repeated on every Process call once Start succeeds, with 0f as the second
					// argument.
					this.owner.actor.CrossFade(c.actionName, 0f);
				}
				if (c.OnProcess != null) { c.OnProcess(); }
				if (!string.IsNullOrEmpty(c.sequencerName))
				{
					if (!this.seqComplete)
						return;
					this.seqComplete = false;
					SequencerProcessor processor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
					Action<Sequencer> onPlay = delegate (Sequencer sequencer)
					{
						sequencerID = sequencer.uniqueID;
					};

					// The completion callback reopens seqComplete, so the main sequencer is played
					// again on the first Process call after it completes.
					processor.Play(c.sequencerName, onPlay, seq => seqComplete = true);
				}
			}
		}
	}
}
