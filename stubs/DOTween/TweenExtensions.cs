// Stand-in for DOTween's TweenExtensions: the controls of a live tween.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		// Sends the tween to its end, runs OnComplete and kills it (tweens that loop forever are left alone).
		public static void Complete(this Tween t)
		{
			if (t != null) t.Complete();
		}
	}
}
