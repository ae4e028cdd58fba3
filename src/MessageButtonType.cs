/*
 * Button sets for a message box as int codes: NONE is zero, OK is one and OK_CANCEL is two.
 */
using UnityEngine;

public enum MessageButtonType : int
{
	NONE = 0,
	OK,
	OK_CANCEL
}
