/*
 * Signed direction values, so Reverse and Forward are negatives of each other and Toggle is zero.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
