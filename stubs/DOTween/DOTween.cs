// Stand-in for DOTween's DOTween class: creates virtual tweens (To), rewinds and kills tweens by target or id, and keeps every
// live tween. A hidden "[DOTween]" GameObject with a DOTweenComponent advances them on each engine frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Ease defaultEaseType = Ease.OutQuad;
		public static bool defaultAutoKill = true;

		static readonly List<Tween> sTweens = new List<Tween>();
		static DOTweenComponent sRunner;

		internal static void Add(Tween t)
		{
			if (sRunner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				sRunner = go.AddComponent<DOTweenComponent>();
			}
			sTweens.Add(t);
		}

		internal static void Remove(Tween t) { sTweens.Remove(t); }

		// Called by the runner once a frame.
		internal static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween t in sTweens.ToArray())
			{
				if (!t.active) continue;
				try
				{
					t.Step(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
				}
				catch (Exception e)
				{
					// As DOTween's safe mode: a tween whose target is gone is killed, with a warning.
					Debug.LogWarning("DOTween: tween killed after an error: " + e.Message);
					t.Kill(false);
				}
			}
		}

		// The runner went away with the scene: the tweens go with it.
		internal static void RunnerDestroyed(DOTweenComponent runner)
		{
			if (runner != sRunner) return;
			sRunner = null;
			foreach (Tween t in sTweens.ToArray()) t.active = false;
			sTweens.Clear();
		}

		// A tween of a value with no object behind it: setter gets the values from startValue to endValue.
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			TweenerCore<float> t = new TweenerCore<float>();
			t.setter = setter;
			t.startValue = startValue;
			t.endValue = endValue;
			t.lerp = (a, b, f) => a + (b - a) * f;
			t.add = (a, b) => a + b;
			t.duration = duration;
			Add(t);
			return t;
		}

		// Rewinds the tweens with this target or id; returns how many.
		internal static int Rewind(object targetOrId)
		{
			return ForEach(targetOrId, t => t.Rewind());
		}

		// Kills the tweens with this target or id; returns how many.
		public static int Kill(object targetOrId, bool complete = false)
		{
			return ForEach(targetOrId, t => t.Kill(complete));
		}

		static int ForEach(object targetOrId, Action<Tween> action)
		{
			int n = 0;
			foreach (Tween t in sTweens.ToArray())
			{
				if (t.active && t.IsTargetOrId(targetOrId))
				{
					action(t);
					++n;
				}
			}
			return n;
		}
	}
}

namespace DG.Tweening.Core
{
	// The hidden runner: its Update advances every tween by Time.deltaTime (Time.unscaledDeltaTime for
	// tweens set to independent update).
	public class DOTweenComponent : MonoBehaviour
	{
		void Update() { DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime); }

		void OnDestroy() { DOTween.RunnerDestroyed(this); }
	}
}
