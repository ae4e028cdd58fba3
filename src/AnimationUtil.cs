using UnityEngine;
using System.Collections.Generic;

public class AnimationUtil
{
	/// <summary>
	/// Moves go from "from" to "to" and back, half of posDuration each way, while it turns to rot
	/// over rotDuration. onFinished (may be null) runs when it is back at "from".
	/// </summary>
	public static void AnimationPingpong(GameObject go, float posDuration, float rotDuration, Vector3 from, Vector3 to, Quaternion rot, List<EventDelegate> onFinished)
	{
		go.transform.localPosition = from;
		TweenRotation.Begin(go, rotDuration, rot);

		TweenPosition tween = TweenPosition.Begin(go, posDuration * 0.5f, to);
		tween.from = from;
		tween.onFinished = new List<EventDelegate>();
		EventDelegate.Add(tween.onFinished, delegate
		{
			TweenPosition back = TweenPosition.Begin(go, posDuration * 0.5f, from);
			back.onFinished = new List<EventDelegate>();
			if (onFinished != null)
				back.onFinished.AddRange(onFinished);
		}, true);
	}
}
