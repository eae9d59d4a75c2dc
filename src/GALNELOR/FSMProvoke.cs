/*
 * Runs an optional start action or start sequencer, then crossfades the context's actionName,
 * invoking OnExitDone each time that crossfade succeeds. Enter stops tweens, runs OnEnterDone and
 * opens the seqComplete gate. Exit stops the recorded sequencer and the actor's action, invokes
 * OnExitDone as well, and resets the flags. End always returns true, so no end phase is played.
 */
using System;
using UnityEngine;


namespace GALNELOR
{
	internal class FSMProvoke : IFSMState
	{
		private readonly BaseObject owner;
		/// <summary>
		/// 当前正在播放的 sequencerID
		/// </summary>
		private int sequencerID;
		private SchedulerID timerID;
		private bool seqComplete;
		private bool hasStarted;

		public FSMProvoke(IFSM fsm)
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
		/// Rejects any context that is not an FSMProvokeContext, or one whose predicate returns
		/// false.
		/// </summary>
		public bool Verify(IFSMContext context)
		{
			if (context is FSMProvokeContext)
			{
				var c = (FSMProvokeContext)context;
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

			var c = (FSMProvokeContext)(context);
			if (c.OnEnterDone != null) { c.OnEnterDone(); }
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
			var c = (FSMProvokeContext)(context);
			if (c.OnExitDone != null) { c.OnExitDone(); }

			this.sequencerID = 0;
			this.TimerID = null;

			seqComplete = false;
			hasStarted = false;
		}

		/// <summary>
		/// Reports whether the start phase is done. A start action must CrossFade successfully to
		/// latch hasStarted; if it fails, the method returns false and a later call retries. A
		/// start sequencer is played only while seqComplete is true, and Start returns false until
		/// that sequencer completes and sets hasStarted. With neither name set, Start returns true.
		/// </summary>
		public bool Start(IFSMContext context)
		{
			var c = (FSMProvokeContext)context;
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
				// Returns false while the start sequencer launched by an earlier call is still
				// playing.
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

		public bool End(IFSMContext context)
		{
			return true;
		}

		public void Process(IFSMContext context)
		{
			if (Start(context))
			{
                var c = (FSMProvokeContext)context;
                // Once started, each Process call crossfades actionName again, and every
                // successful crossfade invokes OnExitDone.
                if (!string.IsNullOrEmpty(c.actionName) && this.owner.actor.CrossFade(c.actionName))
                {
                    if (c.OnExitDone != null)
                    {
                        c.OnExitDone();
                    }

                }
			}
		}
	}
}
