/*
 * Message box icon choices as int codes, where NONE is zero and WARNING is the highest at three.
 */
using UnityEngine;

public enum MessageBoxIconType : int
{
	NONE = 0,
	TICKET,
	INVITE,
	WARNING
}
