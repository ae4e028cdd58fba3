/*
 * Message box label layouts as int codes, with the zero member first and CONTENT last at four.
 */
using UnityEngine;

public enum MessageBoxLabelType : int
{
	NOEN = 0,
	ICON_TITLE_CONTENT,
	ICON_CONTENT,
	TITLE_CONTENT,
	CONTENT
}
