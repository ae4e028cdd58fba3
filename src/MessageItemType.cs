/*
 * Message item kinds with implicit int values, Ticket at zero and Gift at one.
 */
using UnityEngine;

public enum MessageItemType : int
{
	Ticket,
	Gift
}
