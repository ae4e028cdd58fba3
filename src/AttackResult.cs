/*
 * Outcome of an attack as int codes: OK is zero, then Fail is one and Defense is two.
 */
using UnityEngine;

public enum AttackResult : int
{
	OK = 0,
	Fail,
	Defense,
}
