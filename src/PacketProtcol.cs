/*
 * Holds ushort packet identifiers grouped into System, Game and Room blocks, each kept in its own
 * hex range. The C2S and S2C prefixes split the identifiers into two sets, and no two constants
 * share a value.
 */
using UnityEngine;

static class CJ_PROTOCOL {

	#region System
	
	/// <summary>
	/// System identifiers run consecutively from 0x4000 to 0x4004.
	/// </summary>
	public const ushort C2S_STOP_SERVER				= 0x4000;
	public const ushort S2C_FORCE_OUT				= 0x4001;
	public const ushort C2S_ALIVE_CHECK				= 0x4002;
	public const ushort C2S_TEST					= 0x4003;
	public const ushort S2C_TEST					= 0x4004;
	
	#endregion
	
	#region Game
	
	/// <summary>
	/// In the Game block a C2S code is often followed by S2C codes one or two higher, as C2S_LOGIN
	/// 0x6301 with S2C_LOGIN 0x6302, and C2S_MARKNUMBER 0x6901 with 0x6902 and 0x6903.
	/// </summary>
	public const ushort S2C_SESSION_READY			= 0x6001;
	public const ushort C2S_LOGIN					= 0x6301;
	public const ushort S2C_LOGIN					= 0x6302;
	public const ushort S2C_SAYNUMBER				= 0x6802;
	public const ushort C2S_MARKNUMBER				= 0x6901;
	public const ushort S2C_MARKNUMBER_NPC			= 0x6902;
	public const ushort S2C_MARKNUMBER_USER			= 0x6903;
	public const ushort C2S_ATTACK					= 0x7001;
	public const ushort S2C_ATTACK					= 0x7002;
	public const ushort S2C_ATTACK_USER				= 0x7003;
	public const ushort C2S_RESET_MARK				= 0x7004;
	public const ushort S2C_RESET_MARK_USER			= 0x7005;
	public const ushort C2S_BINGO					= 0x7201;
	public const ushort S2C_BINGO_USER				= 0x7202;
	public const ushort S2C_ATTACK_TARGET			= 0x7303;
	public const ushort C2S_ATTACK_RESULT			= 0x7304;
	
	#endregion
	
	#region Room
	
	/// <summary>
	/// Room identifiers prefixed C2S sit in 0x20xx and those prefixed S2C sit in 0x30xx, so
	/// QUICK_JOIN is 0x2001 on one side and 0x3001 on the other.
	/// </summary>
	public const ushort C2S_QUICK_JOIN				= 0x2001;
	public const ushort C2S_MAKE_ROOM				= 0x2002;
	public const ushort C2S_FIND_ROOM				= 0x2003;
	public const ushort C2S_LEAVE_ROOM				= 0x2004;
	public const ushort C2S_END_WAIT_ROOM			= 0x2005;
	public const ushort C2S_READY_GAME				= 0x2006;
	public const ushort C2S_SLOTCHANGE				= 0x2007;
	public const ushort C2S_USER_STATE				= 0x2008;
	public const ushort C2S_INVITE_ROOM				= 0x2009;
	public const ushort C2S_CHECK_CONNECTION		= 0x2010;
	
	public const ushort S2C_QUICK_JOIN				= 0x3001;
	public const ushort S2C_JOIN_USER				= 0x3002;
	public const ushort S2C_MAKE_ROOM				= 0x3003;
	public const ushort S2C_LEAVE_ROOM				= 0x3004;
	public const ushort S2C_LEAVE_USER				= 0x3005;
	public const ushort S2C_END_WAIT_ROOM			= 0x3006;
	public const ushort S2C_START_GAME				= 0x3007;
	public const ushort S2C_SLOTCHANGE				= 0x3008;
	public const ushort S2C_USER_STATE				= 0x3009;
	public const ushort S2C_INVITE_ROOM				= 0x3010;
	public const ushort S2C_CHECK_CONNECTION		= 0x3011;
	
	#endregion
}
