// Stand-in for NGUI's UITweener: the base of NGUI's tween components (TweenScale, TweenAlpha). While enabled it moves
// its factor from 0 to 1 (forward) or 1 to 0 (reverse) over `duration` seconds after `delay`, in its own Update,
// unscaled by Time.timeScale unless ignoreTimeScale is off, and samples its value there. Style Once stops at the end:
// the component disables itself, runs onFinished (UITweener.current is the tween) and sends callWhenFinished to
// eventReceiver; Loop starts over; PingPong turns back at each end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	// The tween whose onFinished list is running.
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;

	[System.NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();
	[System.NonSerialized] public GameObject eventReceiver;
	public string callWhenFinished;

	[System.NonSerialized] bool mStarted;
	[System.NonSerialized] float mClock;			// seconds this tween has run (its own clock)
	[System.NonSerialized] float mStartAt;			// clock time when the delay is over
	float mFactor;			// 0..1
	float mDirection = 1f;	// +1 forward, -1 reverse

	float amountPerSecond { get { return duration > 0f ? 1f / duration : 1000f; } }

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			// The first frame only marks the start; the delay counts from here.
			mStarted = true;
			mClock = 0f;
			mStartAt = delay;
			delta = 0f;
		}
		mClock += delta;
		if (mClock < mStartAt) return;
		float over = mClock - mStartAt;
		if (over < delta) delta = over;	// the part of this frame after the delay

		mFactor += duration > 0f ? amountPerSecond * mDirection * delta : mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
		}

		bool done = style == Style.Once && (duration <= 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f));
		if (done)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else Sample(mFactor, false);
	}

	void Finish()
	{
		if (current == this) return;
		UITweener before = current;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		finally { current = before; }
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - Mathf.Cos(f * Mathf.PI * 0.5f);
			case Method.EaseOut: return Mathf.Sin(f * Mathf.PI * 0.5f);
			case Method.EaseInOut: return 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI);
			default: return f;
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
	}

	// Sets the tweened value for an eased factor.
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	// Back to the start of the current direction (the delay counts again), showing that value.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}
}
