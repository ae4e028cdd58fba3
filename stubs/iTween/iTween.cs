// Stand-in for the iTween animation library: the tweens src/ calls, run over time by a component on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
		easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
		easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
		easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	static GameObject sCameraFade;

	Hashtable mArgs;
	Func<float, Vector3> mOffset;   // position offset from the start at progress 0..1 (null: timing only)
	float mTime, mDelay, mElapsed;
	int mDone;
	Vector3 mApplied;
	LoopType mLoop;
	bool mStarted, mFinished;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// The full-screen fade object; made once (again after a scene load destroyed it).
	public static GameObject CameraFadeAdd()
	{
		if (!sCameraFade) sCameraFade = new GameObject("iTween Camera Fade");
		return sCameraFade;
	}

	public static void CameraFadeTo(Hashtable args) { Launch(CameraFadeAdd(), args, null); }

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Vector3 amount = Amount(args);
		Launch(target, args, t => amount * t);
	}

	// Shakes along the amount and settles back where it started.
	public static void PunchPosition(GameObject target, Hashtable args)
	{
		Vector3 amount = Amount(args);
		Launch(target, args, t => amount * (Mathf.Sin(t * Mathf.PI * 4f) * (1f - t)));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	static void Launch(GameObject target, Hashtable args, Func<float, Vector3> offset)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.mArgs = args;
		tween.mOffset = offset;
		tween.mTime = Convert.ToSingle(Arg(args, "time") ?? 1f);
		tween.mDelay = Convert.ToSingle(Arg(args, "delay") ?? 0f);
		object loop = Arg(args, "looptype");
		tween.mLoop = loop == null ? LoopType.none : loop is LoopType l ? l : (LoopType)Enum.Parse(typeof(LoopType), loop.ToString(), true);
	}

	static Vector3 Amount(Hashtable args)
	{
		if (Arg(args, "amount") is Vector3 v) return v;
		return new Vector3(Num(args, "x"), Num(args, "y"), Num(args, "z"));
	}

	static float Num(Hashtable args, string key) { object o = Arg(args, key); return o == null ? 0f : Convert.ToSingle(o); }

	static object Arg(Hashtable args, string key)
	{
		foreach (DictionaryEntry e in args)
			if (string.Equals(e.Key as string, key, StringComparison.OrdinalIgnoreCase)) return e.Value;
		return null;
	}

	void Update()
	{
		if (mArgs == null || mFinished) return;
		mElapsed += Time.deltaTime;
		if (mElapsed < mDelay) return;
		if (!mStarted) { mStarted = true; Callback("onstart"); }

		float t = mTime <= 0f ? 1f : Mathf.Clamp01((mElapsed - mDelay) / mTime);
		if (mLoop == LoopType.pingPong && mDone % 2 == 1) Apply(1f - t); else Apply(t);
		if (t < 1f) return;

		if (mLoop == LoopType.none) { mFinished = true; Callback("oncomplete"); Destroy(this); return; }
		mDone++;
		mElapsed = mDelay;
		if (mLoop == LoopType.loop) Apply(0f);
	}

	// Moves by the change of the offset only, so other movers of the same object still add up.
	void Apply(float t)
	{
		if (mOffset == null) return;
		Vector3 offset = mOffset(t);
		transform.localPosition = transform.localPosition + offset - mApplied;
		mApplied = offset;
	}

	// Sends "onstart"/"oncomplete" by name to its target (default: this object), with its params if given.
	void Callback(string name)
	{
		string method = Arg(mArgs, name) as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = Arg(mArgs, name + "target") as GameObject ?? gameObject;
		object param = Arg(mArgs, name + "params");
		if (param != null) target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}
}
