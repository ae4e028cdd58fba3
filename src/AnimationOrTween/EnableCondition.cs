using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// DoNothing is 0, so an unset field does nothing.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,				// Do nothing
		EnableThenPlay = 1,			// Enable the object first, then play the tween forward
	}
}
