/*
 * Attack item kinds as int values, with Tornado at zero and each later item one higher.
 */
using UnityEngine;

public enum AtkItem : int
{
	Tornado = 0,
	Ice,
	Spray,
}
