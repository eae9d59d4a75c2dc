// Stand-in for DOTween's DOTweenAnimation component: one tween of its object's transform set up in its fields
// (move, local move, rotate, local rotate or scale to endValueV3), with duration, delay, ease and loops. It plays by
// itself (autoPlay) or on DOPlay; DOPause stops it.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public enum AnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale }

		public AnimationType animationType = AnimationType.None;
		public float delay = 0f;
		public float duration = 1f;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		public string id = "";
		public bool isRelative = false;
		public bool autoPlay = true;
		public bool autoKill = true;
		public Vector3 endValueV3 = Vector3.zero;
		public RotateMode optionalRotationMode = RotateMode.Fast;

		[System.NonSerialized] public Tween tween;
		[System.NonSerialized] bool mCreated;

		void Start() { CreateTween(); }

		void OnDestroy()
		{
			if (tween != null) tween.Kill(false);
		}

		void CreateTween()
		{
			if (mCreated) return;
			mCreated = true;
			Transform tr = transform;
			Tween t;
			switch (animationType)
			{
				case AnimationType.Move: t = tr.DOMove(endValueV3, duration); break;
				case AnimationType.LocalMove: t = tr.DOLocalMove(endValueV3, duration); break;
				case AnimationType.Rotate: t = tr.DORotate(endValueV3, duration, optionalRotationMode); break;
				case AnimationType.LocalRotate: t = tr.DOLocalRotate(endValueV3, duration, optionalRotationMode); break;
				case AnimationType.Scale: t = tr.DOScale(endValueV3, duration); break;
				default: return;
			}
			t.delay = delay;
			t.easeType = easeType;
			t.loopType = loopType;
			t.SetLoops(loops);
			t.autoKill = autoKill;
			t.isRelative = isRelative;
			t.target = this;
			if (!string.IsNullOrEmpty(id)) t.id = id;
			t.isPlaying = autoPlay;
			tween = t;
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
