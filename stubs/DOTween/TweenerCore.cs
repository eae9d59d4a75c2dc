// Stand-in for DOTween's DG.Tweening.Core: TweenerCore (a tweener of one value of type T, read with a getter and
// written with a setter) and the getter/setter delegates.
using System;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T> : Tweener
	{
		internal DOGetter<T> getter;		// null: the start value is given
		internal DOSetter<T> setter;
		internal T startValue;
		internal T endValue;
		internal Func<T, T, float, T> lerp;	// unclamped: lerp(a, b, 2) is two changes on from a
		internal Func<T, T, T> add;			// for relative end values
		internal Action onStartup;			// runs when the tween starts, before it takes its start value

		internal override void Startup()
		{
			if (onStartup != null) onStartup();
			if (getter != null) startValue = getter();
			if (isRelative && add != null) endValue = add(startValue, endValue);
		}

		internal override void Apply(float eased, int loopOffset)
		{
			setter(lerp(startValue, endValue, eased + loopOffset));
		}
	}
}
