/*
 * User presence state as an int, with User_Off at zero, then User_On and User_Play.
 */
using UnityEngine;

public enum UserState : int
{
	User_Off = 0,
	User_On,
	User_Play,
}
