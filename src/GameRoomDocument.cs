/// <summary>
/// 현재 게임 룸의 정보를 저장하고 있는 클래스.
/// 게임 룸에 대한 정보를 모두 포함하고 있습니다.
/// </summary>
public class GameRoomDocument : DocumentBase
{
    // 현재 방의 타입
    // NORMAL : 일반 방
    // CREATE : 생성한 방
    // JOIN : 솔로 플레이에서 빠른 시작을 누르고 게임 매칭을 시작한 상태.
    public enum RoomType
    {
        /// <summary>
        /// NORMAL is the first value, so a new document starts as NORMAL.
        /// </summary>
        NORMAL,
        CREATE,
        JOIN,
    };
    // == 현재 방에 대한 기본 정보들 ==
    public RoomType mRoomType;
    public uint mNumber;
    public uint mMasterId;    //< 방 주인의 Id, 0일 경우 Master가 없음.
    public bool mIsSelfMaster;
    public uint mWaitTime;    //< 방에 남아 있을 수 있는 시간, 리셋되거나 할 경우 0이 된다.

    /// <summary>
    /// 도큐먼트를 리셋한다.
    /// </summary>
    public void ResetDocument()
    {
        // Only mIsSelfMaster is reset; room type, number, master id and wait time keep their last
        // values.
        mIsSelfMaster = false;
    }
}
