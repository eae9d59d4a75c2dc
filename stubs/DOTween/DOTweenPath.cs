// Stand-in for DOTween's DOTweenPath component: moves its object along a path through the waypoints `wps`
// (world positions, or local ones with isLocal; offsets from the start with isRelative), starting where the object
// is when the tween starts, in `duration` seconds (or at `duration` units a second with isSpeedBased), with the
// ease, delay and loops set on it. It plays by itself (autoPlay) or on DOPlay; DOPause stops it.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenPath : MonoBehaviour
	{
		public float delay = 0f;
		public float duration = 1f;
		public bool isSpeedBased = false;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		public string id = "";
		public bool isLocal = false;
		public bool isRelative = false;
		public bool autoPlay = true;
		public bool autoKill = true;
		public PathType pathType = PathType.Linear;
		public List<Vector3> wps = new List<Vector3>();

		[System.NonSerialized] public Tween tween;
		[System.NonSerialized] bool mCreated;

		void Start() { CreateTween(); }

		void OnDestroy()
		{
			if (tween != null) tween.Kill(false);
		}

		Vector3 Current { get { return isLocal ? transform.localPosition : transform.position; } }

		void CreateTween()
		{
			if (mCreated || wps.Count < 1) return;
			mCreated = true;
			List<Vector3> points = new List<Vector3>();
			TweenerCore<float> t = new TweenerCore<float>();
			t.startValue = 0f;
			t.endValue = 1f;
			t.lerp = (a, b, f) => a + (b - a) * f;
			t.setter = p =>
			{
				Vector3 pos = PointAt(points, p);
				if (isLocal) transform.localPosition = pos;
				else transform.position = pos;
			};
			t.onStartup = () =>
			{
				Vector3 start = Current;
				points.Clear();
				points.Add(start);
				foreach (Vector3 w in wps) points.Add(isRelative ? start + w : w);
				if (isSpeedBased && duration > 0f) t.duration = Length(points) / duration;
			};
			t.duration = duration;
			t.delay = delay;
			t.easeType = easeType;
			t.loopType = loopType;
			t.SetLoops(loops);
			t.autoKill = autoKill;
			t.target = this;
			if (!string.IsNullOrEmpty(id)) t.id = id;
			t.isPlaying = autoPlay;
			DOTween.Add(t);
			tween = t;
		}

		static float Length(List<Vector3> points)
		{
			float len = 0f;
			for (int i = 1; i < points.Count; ++i) len += Vector3.Distance(points[i - 1], points[i]);
			return len;
		}

		// The point at part p (0..1) of the path's length.
		Vector3 PointAt(List<Vector3> points, float p)
		{
			if (points.Count == 0) return Current;
			if (points.Count == 1 || p <= 0f) return points[0];
			if (p >= 1f) return points[points.Count - 1];
			float total = Length(points);
			float want = p * total;
			for (int i = 1; i < points.Count; ++i)
			{
				float seg = Vector3.Distance(points[i - 1], points[i]);
				if (want <= seg || i == points.Count - 1)
				{
					float f = seg > 0f ? Mathf.Clamp01(want / seg) : 1f;
					if (pathType == PathType.CatmullRom)
					{
						Vector3 p0 = points[i > 1 ? i - 2 : i - 1], p1 = points[i - 1], p2 = points[i];
						Vector3 p3 = points[i + 1 < points.Count ? i + 1 : i];
						return CatmullRom(p0, p1, p2, p3, f);
					}
					return LerpPoints(points[i - 1], points[i], f);
				}
				want -= seg;
			}
			return points[points.Count - 1];
		}

		static Vector3 LerpPoints(Vector3 a, Vector3 b, float f) { return a + (b - a) * f; }

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			float t2 = t * t, t3 = t2 * t;
			return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
		}

		public void DOPlay()
		{
			CreateTween();
			if (tween != null) tween.Play();
		}

		public void DOPause()
		{
			if (tween != null) tween.Pause();
		}
	}
}
