using UnityEngine;

static class Define {

	#region Packet
	
	public const uint	PACKET_VERSION = 1406171;
	public const ushort PACKET_HEADER_LEN = 4;
	public const ushort MAX_PACKET_SIZE = 2800;
	
	#endregion
	
	public const  ushort TEST_STR_LEN 				= 1000;
	public const  ushort LEN_USER_ID 				= 20;		/**< 계정 String 길이 */
	public const  ushort LEN_USER_PW 				= 10;		/**< 비밀번호 String 길이 */
	public const  ushort LEN_USER_NICKNAME			= 20;		/**< 닉네임 String 길이 */
	public const  ushort LEN_MAIL				 	= 40;		/**< 메일 String 길이 */
	/// <summary>
	/// LEN_IP of 15 fits the longest dotted IPv4 text, 255.255.255.255.
	/// </summary>
	public const  ushort LEN_ROOM_PW				= 6;		
	public const  ushort LEN_IP						= 15;
	public const  ushort DECK_COUNT					= 4;			/**< 덱의 갯수 */
	
	public const  int	 MAX_ROOM_MEMBER			= 8;		/**< 방 최대 인원 */
	public const  int	 COUNT_USER_STATE			= 10;		/**< 유저 상태 보내는 갯수 */

	public const  float  WAITACKTIME				= 10.0f;	/**< 응답을 기다리는 타임, 10초 후에도 응답이 없으면 끊는다. */

	public const int MAX_TICKET 					= 4;
	public const int MAX_NUMBER_POSITION			= 25;
	public const int LEN_PROFILEIMAGE 				= 256;
	public const int LEN_NATIONCODE					= 8;
	
	/// <summary>
	/// Each INVALID_ sentinel is the largest value of its type, e.g. 0x7FFF is 32767 for short and
	/// 0xFFFF is 65535 for ushort.
	/// </summary>
	public const int   INVALID_INT          = 0x7FFFFFFF;
	public const uint  INVALID_UINT         = 0xFFFFFFFF;
	public const short INVALID_SINT         = 0x07FFF;
	public const ushort INVALID_USINT       = 0x0FFFF;
}
