// Stand-in for DOTween's ShortcutExtensions: tweens of a Transform's position, scale and rotation, with the
// transform as their target, DORewind and DOKill. The start value is read when the tween starts (after its delay);
// single-axis tweens leave the other axes as they are then.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Builds float or Vector3 tweens on a Transform whose getter and setter read and write its
	/// position, scale or rotation, with snapping rounding each written value to whole units, and
	/// hands them to DOTween, which steps them each frame. Only some single-axis shortcuts exist
	/// here. DORewind takes no includeDelay argument, unlike DOTween's, so a rewind here always
	/// goes back to before the delay.
	/// </summary>
	public static class ShortcutExtensions
	{
		static Tweener Make(Component target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			TweenerCore<float> t = new TweenerCore<float>();
			t.getter = getter;
			t.setter = setter;
			t.endValue = endValue;
			t.lerp = (a, b, f) => a + (b - a) * f;
			t.add = (a, b) => a + b;
			t.duration = duration;
			t.target = target;
			DOTween.Add(t);
			return t;
		}

		internal static TweenerCore<Vector3> MakeV3(Component target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			TweenerCore<Vector3> t = new TweenerCore<Vector3>();
			t.getter = getter;
			t.setter = setter;
			t.endValue = endValue;
			t.lerp = (a, b, f) => a + (b - a) * f;
			t.add = (a, b) => a + b;
			t.duration = duration;
			t.target = target;
			DOTween.Add(t);
			return t;
		}

		static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }

		static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
		}

		// ---- position ----
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return MakeV3(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.position.y, y =>
			{
				Vector3 p = target.position;
				p.y = Snap(y, snapping);
				target.position = p;
			}, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return MakeV3(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition.x, x =>
			{
				Vector3 p = target.localPosition;
				p.x = Snap(x, snapping);
				target.localPosition = p;
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition.y, y =>
			{
				Vector3 p = target.localPosition;
				p.y = Snap(y, snapping);
				target.localPosition = p;
			}, endValue, duration);
		}

		// ---- scale ----
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return MakeV3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.localScale.x, x =>
			{
				Vector3 s = target.localScale;
				s.x = x;
				target.localScale = s;
			}, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.localScale.y, y =>
			{
				Vector3 s = target.localScale;
				s.y = y;
				target.localScale = s;
			}, endValue, duration);
		}

		// ---- rotation ----
		static float ShortestTo(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			else if (d < -180f) d += 360f;
			return from + d;
		}

		internal static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
		{
			DOGetter<Quaternion> getRot = () => local ? target.localRotation : target.rotation;
			DOSetter<Quaternion> setRot = q => { if (local) target.localRotation = q; else target.rotation = q; };
			TweenerCore<Vector3> t;
			if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
			{
				// Tweens the added angles from zero, turning from the rotation the tween started with.
				Quaternion start = Quaternion.identity;
				t = MakeV3(target, null, v =>
				{
					Quaternion add = Quaternion.Euler(v);
					setRot(mode == RotateMode.LocalAxisAdd ? start * add : add * start);
				}, endValue, duration);
				t.onStartup = () => { start = getRot(); };
				t.startValue = Vector3.zero;
			}
			else
			{
				t = MakeV3(target, () => getRot().eulerAngles, v => setRot(Quaternion.Euler(v)), endValue, duration);
				if (mode == RotateMode.Fast)
				{
					// The end angles are moved to the turn nearest the start, so the tween takes the short way.
					Vector3 end = endValue;
					t.onStartup = () =>
					{
						Vector3 from = getRot().eulerAngles;
						t.endValue = new Vector3(ShortestTo(from.x, end.x), ShortestTo(from.y, end.y), ShortestTo(from.z, end.z));
					};
				}
			}
			return t;
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, false, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, true, endValue, duration, mode);
		}

		// Rewinds the tweens whose target is this component (back to their start values, paused); returns how many.
		public static int DORewind(this Component target)
		{
			return DOTween.Rewind(target);
		}

		// ---- kill ----
		// Kills the tweens whose target is this component; returns how many.
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
