// Stand-in for DOTween's Tween and Tweener: one animation of a value, advanced by the DOTween runner on each frame
// (see DOTween.cs). After its delay it starts (taking its start value then), goes through `loops` loops of
// `duration` seconds (-1: forever) with its ease, runs OnComplete at the end and is killed (autoKill).
// Kill stops it where it is, without completing it.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal object target;
		internal object id;
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease easeType = DOTween.defaultEaseType;
		internal bool isIndependentUpdate;	// runs on unscaled time (SetUpdate(true))
		internal bool autoKill = DOTween.defaultAutoKill;
		internal bool isRelative;
		internal TweenCallback onStart;
		internal TweenCallback onComplete;

		internal bool active = true;		// not killed
		internal bool isPlaying = true;
		internal bool startedUp;
		internal bool isComplete;
		float elapsedDelay;
		float position;						// seconds played after the delay, over all loops

		// Takes the start value (when the delay is over).
		internal abstract void Startup();

		// Sets the value for an eased part of the change; `loopOffset` whole changes are added (Incremental loops).
		internal abstract void Apply(float eased, int loopOffset);

		internal void Step(float dt)
		{
			if (!active || !isPlaying) return;
			UnityEngine.Object unityTarget = target as UnityEngine.Object;
			if ((object)unityTarget != null && unityTarget == null)
			{
				// The target was destroyed: the tween dies with it.
				Kill(false);
				return;
			}
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			if (!StartUpOnce()) return;
			Goto(position + dt);
		}

		bool StartUpOnce()
		{
			if (startedUp) return true;
			startedUp = true;
			Startup();
			if (onStart != null) onStart();
			return active;
		}

		void Goto(float newPosition)
		{
			position = newPosition;
			bool finished;
			int loopsDone;
			float part;
			if (duration <= 0f)
			{
				finished = loops >= 0;
				loopsDone = finished ? loops : 0;
				part = 1f;
			}
			else
			{
				loopsDone = (int)Math.Floor(position / duration);
				finished = loops >= 0 && loopsDone >= loops;
				if (finished)
				{
					loopsDone = loops;
					part = 1f;
				}
				else part = (position - loopsDone * duration) / duration;
			}
			int loopIndex = finished ? Math.Max(loops - 1, 0) : loopsDone;
			bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
			float t = backwards ? 1f - part : part;
			Apply(EaseCurves.Evaluate(easeType, t), loopType == LoopType.Incremental ? loopIndex : 0);
			if (finished && !isComplete)
			{
				isComplete = true;
				isPlaying = false;
				if (onComplete != null) onComplete();
				if (autoKill) Kill(false);
			}
		}

		internal void Play() { if (active && !isComplete) isPlaying = true; }

		internal void Pause() { isPlaying = false; }

		// Goes to the end (not with infinite loops), runs OnComplete, and is killed if autoKill.
		internal void Complete()
		{
			if (!active || loops < 0 || isComplete) return;
			elapsedDelay = delay;
			if (!StartUpOnce()) return;
			Goto(Math.Max(loops, 1) * Math.Max(duration, 0f));
		}

		// Goes back to the start value and pauses.
		internal void Rewind()
		{
			if (!active) return;
			if (startedUp) Apply(EaseCurves.Evaluate(easeType, 0f), 0);
			elapsedDelay = 0f;
			position = 0f;
			isComplete = false;
			isPlaying = false;
		}

		internal void Kill(bool complete)
		{
			if (!active) return;
			if (complete) Complete();
			active = false;
			isPlaying = false;
			DOTween.Remove(this);
		}

		internal bool IsTargetOrId(object targetOrId)
		{
			return (target != null && target.Equals(targetOrId)) || (id != null && id.Equals(targetOrId));
		}
	}

	public abstract class Tweener : Tween
	{
	}
}
