// Stand-in for DOTween's enums: Ease (easing curves, see EaseCurves.cs), LoopType, RotateMode, PathType.
namespace DG.Tweening
{
	public enum Ease
	{
		Unset,
		Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce,
	}

	// Restart: each loop starts over; Yoyo: every other loop plays backwards; Incremental: each loop goes on from the
	// end of the last one by the same change.
	public enum LoopType { Restart, Yoyo, Incremental }

	// Fast: the shortest way to the end rotation; FastBeyond360: the euler angles are tweened as given (full turns
	// kept); WorldAxisAdd / LocalAxisAdd: the end value is a rotation added around the world / local axes.
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public enum PathType { Linear, CatmullRom }
}
