// Stand-in for DOTween's TweenSettingsExtensions: the chained settings of a tween (each returns the tween).
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.easeType = ease;
			return t;
		}

		// -1 loops forever; 0 is one loop.
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loopType = loopType;
			return t.SetLoops(loops);
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		// true: the tween runs on unscaled time, so Time.timeScale = 0 does not stop it.
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		// The object (or any value) DOTween.Kill finds the tween by.
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		// An id DOTween.Kill finds the tween by, beside its target.
		public static T SetId<T>(this T t, object id) where T : Tween
		{
			t.id = id;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}
}
