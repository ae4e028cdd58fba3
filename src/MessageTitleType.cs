/*
 * Message title kinds as int codes, starting with NOTICE at zero and ending with REVIEW_CHANCE at
 * six.
 */
using UnityEngine;

public enum MessageTitleType : int
{
	NOTICE = 0,
	ERROR,
	NETWORK_ERROR,
	INVITE,
	TICKET,
	STORE,
	REVIEW_CHANCE,
}
