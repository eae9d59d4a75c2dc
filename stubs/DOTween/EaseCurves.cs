// Stand-in for DOTween's easing: maps the elapsed part of a loop (0..1) to the part of the change applied.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// Maps the elapsed part of a loop to the eased part of the change from the ease alone.
	/// DOTween's own easing also takes each tween's overshoot or amplitude and period, which this
	/// stub does not: Back always overshoots by 1.70158, and each elastic curve has one fixed
	/// shape.
	/// </summary>
	internal static class EaseCurves
	{
		const float Back = 1.70158f;
		const float HalfPi = (float)(Math.PI / 2);
		const float Pi = (float)Math.PI;

		static float Pow(float x, int n) { return (float)Math.Pow(x, n); }

		static float InPow(float t, int n) { return Pow(t, n); }
		static float OutPow(float t, int n) { return 1f - Pow(1f - t, n); }
		static float InOutPow(float t, int n) { return t < 0.5f ? Pow(2f, n - 1) * Pow(t, n) : 1f - Pow(-2f * t + 2f, n) / 2f; }

		static float OutBounce(float t)
		{
			const float k = 7.5625f, d = 2.75f;
			if (t < 1f / d) return k * t * t;
			if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}

		public static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
				case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
				case Ease.InOutSine: return -((float)Math.Cos(Pi * t) - 1f) / 2f;
				case Ease.InQuad: return InPow(t, 2);
				case Ease.OutQuad: return OutPow(t, 2);
				case Ease.InOutQuad: return InOutPow(t, 2);
				case Ease.InCubic: return InPow(t, 3);
				case Ease.OutCubic: return OutPow(t, 3);
				case Ease.InOutCubic: return InOutPow(t, 3);
				case Ease.InQuart: return InPow(t, 4);
				case Ease.OutQuart: return OutPow(t, 4);
				case Ease.InOutQuart: return InOutPow(t, 4);
				case Ease.InQuint: return InPow(t, 5);
				case Ease.OutQuint: return OutPow(t, 5);
				case Ease.InOutQuint: return InOutPow(t, 5);
				case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
				case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case Ease.InOutExpo:
					if (t <= 0f) return 0f;
					if (t >= 1f) return 1f;
					return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
				case Ease.InCirc: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
				case Ease.OutCirc: return (float)Math.Sqrt(Math.Max(0f, 1f - (t - 1f) * (t - 1f)));
				case Ease.InOutCirc:
					return t < 0.5f
						? (1f - (float)Math.Sqrt(Math.Max(0f, 1f - 4f * t * t))) / 2f
						: ((float)Math.Sqrt(Math.Max(0f, 1f - (-2f * t + 2f) * (-2f * t + 2f))) + 1f) / 2f;
				case Ease.InElastic:
					if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
					return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3)));
				case Ease.OutElastic:
					if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
					return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3))) + 1f;
				case Ease.InOutElastic:
					if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
					return t < 0.5f
						? -(float)(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * (2 * Math.PI / 4.5))) / 2f
						: (float)(Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * (2 * Math.PI / 4.5))) / 2f + 1f;
				case Ease.InBack: return (Back + 1f) * t * t * t - Back * t * t;
				case Ease.OutBack: { float u = t - 1f; return 1f + (Back + 1f) * u * u * u + Back * u * u; }
				case Ease.InOutBack:
				{
					const float c = Back * 1.525f;
					return t < 0.5f
						? (4f * t * t * ((c + 1f) * 2f * t - c)) / 2f
						: ((2f * t - 2f) * (2f * t - 2f) * ((c + 1f) * (t * 2f - 2f) + c) + 2f) / 2f;
				}
				case Ease.InBounce: return 1f - OutBounce(1f - t);
				case Ease.OutBounce: return OutBounce(t);
				case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
				default: return OutPow(t, 2);	// Unset: DOTween's default ease, OutQuad
			}
		}
	}
}
