/*
 * Plays the context's sequencerName again and again while the owner stays in this state. Each
 * Process call starts a new play only after the previous run has completed. Completion goes to
 * ResetSequencer, which reopens the gate one frame later, so the next Process call after that
 * frame starts the next run. Exit stops the recorded sequencer and the actor's action.
 */
using System;
using UnityEngine;

namespace GALNELOR
{
	internal class FSMMove : IFSMState
	{
		private readonly BaseObject owner;
		private int sequencerID;
		private bool seqComplete;

		public FSMMove(IFSM fsm)
		{
			this.owner = fsm.Owner;

			this.sequencerID = 0;
		}

		public T GetOwner<T>() where T : BaseObject
		{
			return this.owner as T;
		}

		public bool Verify(IFSMContext context)
		{
			if (context is FSMMoveContext)
			{
				var c = (FSMMoveContext)context;
				if (c.predicate == null || c.predicate())
				{
					return true;
				}
			}
			return false;
		}

		public void Enter(IFSMContext context)
		{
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
			// The gate is set by Enter and by ResetSequencer. It is closed before playing, so
			// calls made while a run is active return here.
			if (!seqComplete)
				return;
			seqComplete = false;

			if (context is FSMMoveContext)
			{
				var c = (FSMMoveContext)context;
				// Stops any sequencer still recorded from an earlier run before starting a new
				// one.
				if (sequencerID != 0)
				{
					SequencerModule.Stop(this.owner, this.sequencerID, false);
				}
				SequencerProcessor processor = Processor<int, Sequencer>.GetProcessor<SequencerProcessor>(owner);
				Action<Sequencer> onPlay = delegate (Sequencer sequencer)
				{
					sequencerID = sequencer.uniqueID;
				};
				processor.Play(c.sequencerName, onPlay, ResetSequencer);
			}
		}

		/// <summary>
		/// Completion callback passed to Play. It reopens the gate through FrameScheduler one frame
		/// later rather than at once.
		/// </summary>
		public void ResetSequencer(Sequencer seq)
		{
			FrameScheduler<FrameScheduler>.Start(1, delegate ()
			{
				seqComplete = true;
			});
		}
	}
}
