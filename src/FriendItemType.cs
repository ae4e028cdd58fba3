/*
 * Friend entry kinds, with None as the zero default and the other kinds numbered after it.
 */
using UnityEngine;

public enum FriendItemType
{
	None = 0,
	GameFriend,
	InviteFriend,
}
