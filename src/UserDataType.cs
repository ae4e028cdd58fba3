/*
 * Static integer item identifiers; ITEM_TORNADO has no initializer, so it is 0.
 */
using UnityEngine;

public class UserDataType {
	
	public static int ITEM_ICE = 1;
	public static int ITEM_SPRAY = 2;
	public static int ITEM_TORNADO;

}
