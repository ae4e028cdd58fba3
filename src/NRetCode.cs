/*
 * Integer return codes where n_OK is zero and every other member signals a distinct non-OK result.
 */
using UnityEngine;

public enum NRetCode : int
{

	/// <summary>
	/// Only n_OK has an explicit value; each later member is one more than the one before it, so
	/// inserting a member shifts every code after it.
	/// </summary>
	n_OK = 0,
	n_Fail,
	n_UnknowError,

	n_DBError,

	n_IncorrectVersion,

	n_InvalidID,
	n_InvalidPW,
	n_InvalidSN,

	n_IDDuplicate,
	n_LoginBlocked,
	n_Register,
	n_AlreaderExist,

	n_StrEmpty,

	n_NoDefaultChannel,
	n_RoomPointerNull,
	n_NoMoreRoom,
	n_NoWaitRoom,
	n_RoomClosed,
	n_RoomFull,
	n_RoomPlay,
	n_RoomLock,

	n_StartNotAllReady,
	n_NotRecvSessionIn,
	n_NotRecvPlay,
	n_NotRecvResume,	

	n_AlreadyInRoom,
	n_InvalidRoomID,
	n_NotMatchRoomPW,

	n_TooLateLatency,
	n_SlotChangeFailMinMax,
	n_SlotChangeFailMinCurUser,
	n_SlotChangeFailNotWait,

	n_OverMaxUser,
}
