/*
 * Sound setting as an int, with OFF at zero and ON at one.
 */
using UnityEngine;

public enum SoundState : int
{
	OFF,
	ON
}
