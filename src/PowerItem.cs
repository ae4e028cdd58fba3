/*
 * Power item kinds as ints. COUNT follows the last real item, so its value of three equals the
 * number of items before it.
 */
using UnityEngine;

public enum PowerItem : int
{
	Daub = 0,
	Coin,
	Chip,
	COUNT,
}
