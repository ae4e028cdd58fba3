/*
 * Reward kinds as int codes, where COIN is zero and the three ITEM members follow TICKET.
 */
using UnityEngine;

public enum MessageRewardType : int
{
	COIN = 0,
	TICKET,
	ITEM_TORNADO,
	ITEM_SPRAY,
	ITEM_ICE
}
