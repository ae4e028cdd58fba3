using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Uses the same sign scheme as Direction: -1 for reverse, +1 for forward.
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,	// Disable the object after this tween finishes playing in reverse
		DoNotDisable = 0,			// Do not disable the object
		DisableAfterForward = 1,	// Disable the object when the tween finishes playing forward
	}
}
