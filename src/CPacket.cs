/*
 * Turns server-to-client packet bytes into field values. Each ConvertToClass starts at offset 0
 * with one running index. It reads the size and the protocol first, then the message's own fields
 * in a fixed order, so the order of the reads is the wire layout. Classes that hold arrays create
 * every element in their constructor, so decoding only fills in fields and never allocates.
 */
using UnityEngine;

public class MSG_S2C_START_GAME : CPacketHeader
{
    /// <summary>
    /// The array has eight slots, and the decode loop always reads exactly eight peer records,
    /// whatever the packet size says.
    /// </summary>
    public CPeerInfo[] m_PeerInfo = new CPeerInfo[8];

    public MSG_S2C_START_GAME()
    {
        for (int i = 0; i < 8; ++i)
        {
            m_PeerInfo[i] = new CPeerInfo();
        }
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        // Every decode call takes iIndex by ref and moves it past what it read. Moving, adding or
        // removing one read shifts every field after it.
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        for (int i = 0; i < 8; ++i)
        {
            string buff = string.Empty;
            m_PeerInfo[i].m_uiNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
            // The length argument goes to the decoder with the shared index. The nickname uses the
            // Unicode reader, while the profile image and nation code use the other string reader
            // with lengths 256 and 8.
            m_PeerInfo[i].m_strUserNickName = PacketIncDec.decPacket_UniString(ref packetByte, ref iIndex, 20);
            m_PeerInfo[i].m_iTicket = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
            m_PeerInfo[i].m_iStamp = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
            m_PeerInfo[i].m_ProfileImage = PacketIncDec.decPacket_AncString(ref packetByte, ref iIndex, 256);
            m_PeerInfo[i].m_NationCode = PacketIncDec.decPacket_AncString(ref packetByte, ref iIndex, 8);

            buff += "ID : ";
            buff += m_PeerInfo[i].m_uiNetID;
            buff += " // ";
            buff += "Nick : ";
            buff += m_PeerInfo[i].m_strUserNickName;
            buff += " // ";
            buff += "Ticket : ";
            buff += m_PeerInfo[i].m_iTicket;
            buff += " // ";
            buff += "Stamp : ";
            buff += m_PeerInfo[i].m_iStamp;
            buff += " // ";
            buff += "Nation : ";
            buff += m_PeerInfo[i].m_NationCode;
            buff += " // ";
            buff += "Url : ";
            buff += m_PeerInfo[i].m_ProfileImage;
        }
    }   
}
public class MSG_S2C_SLOTCHANGE : CPacketHeader
{
    public int m_iMemMax;
    public int m_iReturnCode;

    public MSG_S2C_SLOTCHANGE()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        // Reads two ints after the four header bytes taken by the two ushorts.
        m_iMemMax = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
        m_iReturnCode = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    }
}
public class MSG_S2C_USER_STATE : CPacketHeader
{
    /// <summary>
    /// Ten fixed slots, filled in order by the decode loop.
    /// </summary>
    public CUserState[] m_userState = new CUserState[10];

    public MSG_S2C_USER_STATE()
    {
        for (int i = 0; i < 10; ++i)
        {
            m_userState[i] = new CUserState();
        }
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {        
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        // Reads ten back-to-back pairs, each an id string read with length 20 followed by an int
        // state.
        for (int i = 0; i < 10 ;++i )
        {
            m_userState[i].m_UserID = PacketIncDec.decPacket_AncString(ref packetByte, ref iIndex, 20);
            m_userState[i].m_iState = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
        }
    }
}
public class MSG_S2C_INVITE_ROOM : CPacketHeader
{
    public uint m_uiRoomNumber;
    public int m_iRoomLevel;

    public MSG_S2C_INVITE_ROOM()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        // The room number is read as unsigned and the room level as signed. Both reads come after
        // the header.
        m_uiRoomNumber = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_iRoomLevel = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    }
}
