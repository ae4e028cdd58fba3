// Stand-in for NGUI's tweens (UITweener and TweenScale/Position/Alpha/Rotation) and UISpriteAnimation.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	float mDelayLeft;
	bool mStarted;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); Sample(mFactor, false); }
	}

	// Moves the factor on by the frame's time; a Once tween ends at 0 or 1, disables itself and runs onFinished.
	void Update()
	{
		float dt = RealTime.deltaTime;
		if (!mStarted) { mStarted = true; mDelayLeft = delay; }
		if (mDelayLeft > 0f) { mDelayLeft -= dt; return; }

		mFactor += duration > 0f ? mDirection * dt / duration : mDirection;
		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}

		if (style == Style.Once && (mFactor >= 1f || mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener prev = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = prev;
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f)); break;
			case Method.EaseOut: f = Mathf.Sin(0.5f * Mathf.PI * f); break;
			case Method.EaseInOut: f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI); break;
			case Method.BounceIn: f = 1f - Bounce(1f - f); break;
			case Method.BounceOut: f = Bounce(f); break;
		}
		OnUpdate(f, isFinished);
	}

	// A ball dropped on the floor: a fall then three shrinking hops, ending at 1.
	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// Gets (or adds) the tween on go and starts it from the beginning, once, forward.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		comp.style = Style.Once;
		comp.duration = duration;
		comp.delay = 0f;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.mStarted = false;
		comp.enabled = true;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value { get { return GetComponent<UIWidget>().alpha; } set { GetComponent<UIWidget>().alpha = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

public class TweenRotation : UITweener
{
	// Euler angles in degrees.
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Euler(from + (to - from) * factor); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		return comp;
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	public delegate void OnFinished();

	// Called once when a non-looping run ends (then cleared, so a handler may restart the animation).
	public OnFinished onFinished;
	public int framesPerSecond = 30;
	public bool loop;	// off unless the caller turns it on (the game waits for onFinished)
	string mPrefix = "";
	bool mActive = true;

	public bool isPlaying { get { return mActive; } }

	// A new prefix starts the new frames from the first one.
	public string namePrefix
	{
		get { return mPrefix; }
		set { mPrefix = value; mActive = true; }
	}

	// The frames are sprites of an atlas, and no atlas is loaded: a run has no frames and ends on
	// the next frame; a looping run goes on until stopped.
	void Update()
	{
		if (!mActive || loop || framesPerSecond <= 0) return;
		mActive = false;
		OnFinished done = onFinished;
		onFinished = null;
		if (done != null) done();
	}

	public void Play() { mActive = true; }
	public void Pause() { mActive = false; }
	public void Reset() { mActive = true; }
	public void ResetToBeginning() { mActive = true; }
}
