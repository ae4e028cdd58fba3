/*
 * Room lobby packets: joining quickly, creating, finding, leaving and inviting to rooms, readiness
 * and slot changes, plus the server's replies and notices of users joining or leaving. Every
 * encoder leaves two bytes for the size, writes the protocol and its fields, then stores the final
 * index as the size at offset 0; header-only requests use the base encoder and come out as 4
 * bytes. Decoders read size and protocol, then fields at fixed offsets in the listed order, with
 * fixed-width string slots cut at their first NUL.
 */
using UnityEngine;

public class MSG_C2S_QUICK_JOIN : CPacketHeader
{
    public int m_iTicketCount;
    public int m_iStamp;
    public int m_iIceAttackTime;
    public int m_iSprayAttackTime;
    public int m_iDefenseCount;
    public int m_iRoomLevel;

    public MSG_C2S_QUICK_JOIN()
    {
		m_usProtocol = 8193;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iTicketCount);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iStamp);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iIceAttackTime);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iSprayAttackTime);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iDefenseCount);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iRoomLevel);

        // Six 4-byte fields after the 4-byte header give 28 bytes.
        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }
}

public class MSG_C2S_MAKE_ROOM : CPacketHeader
{
    public int m_iTicketCount;
    public int m_iStamp;
    public int m_iIceAttackTime;
    public int m_iSprayAttackTime;
    public int m_iDefenseCount;
    public int m_iRoomLevel;
    public string m_Password;
    public int m_iMemMax;

    public MSG_C2S_MAKE_ROOM()
    {
		m_usProtocol = 8194;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iTicketCount);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iStamp);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iIceAttackTime);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iSprayAttackTime);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iDefenseCount);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iRoomLevel);
        // The password takes a fixed 6-byte ASCII slot at offsets 28-33, so m_iMemMax always lands
        // at offset 34 and the packet is 38 bytes.
        PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_Password, 6);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iMemMax);

        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }

}

public class MSG_C2S_FIND_ROOM : CPacketHeader
{
    public uint m_uiRoomNumber;
    public string m_Password;
    public int m_iTicketCount;
    public int m_iStamp;

    public MSG_C2S_FIND_ROOM()
    {
        m_usProtocol = 8195;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_uiRoomNumber);
        // The room number fills offsets 4-7 and the password slot 8-13; the two ints bring the
        // total to 22 bytes.
        PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_Password, 6);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iTicketCount);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iStamp);

        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }
}

/// <summary>
/// Header-only request, sent by the base encoder as 4 bytes.
/// </summary>
public class MSG_C2S_LEAVE_ROOM : CPacketHeader
{
    public MSG_C2S_LEAVE_ROOM()
    {
        m_usProtocol = 8196;
    }

}

/// <summary>
/// Header-only, like MSG_C2S_LEAVE_ROOM.
/// </summary>
public class MSG_C2S_END_WAIT_ROOM : CPacketHeader
{
    public MSG_C2S_END_WAIT_ROOM()
    {
        m_usProtocol = 8197;
    }
}

/// <summary>
/// Header-only, like MSG_C2S_LEAVE_ROOM.
/// </summary>
public class MSG_C2S_READY_GAME : CPacketHeader
{
    public MSG_C2S_READY_GAME()
    {
        m_usProtocol = 8198;
    }
}

public class MSG_C2S_SLOTCHANGE : CPacketHeader
{
    public int m_iMemMax;

    public MSG_C2S_SLOTCHANGE()
    {
        m_usProtocol = 8199;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        // 4 header + 4 member count = 8 bytes.
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iMemMax);

        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }
}

public class MSG_C2S_USER_STATE : CPacketHeader
{
    private string[] m_UserID = new string[10];

    public MSG_C2S_USER_STATE()
    {
        m_usProtocol = 8200;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);


        // Ten 20-byte ASCII slots follow the header, giving 4 + 200 = 204 bytes.
        for (int i = 0; i < 10; i++)
        {
            PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_UserID[i], 20);
        }
        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }

}


public class MSG_C2S_INVITE_ROOM : CPacketHeader
{
	private uint m_uiRoomNumber;
	private int  m_iRoomLevel;
	private string m_UserID;

	public MSG_C2S_INVITE_ROOM()
	{
		m_usProtocol = 8201;
	}

	public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_uiRoomNumber);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iRoomLevel);

        // The user ID goes in a 20-byte ASCII slot after two 4-byte fields, for 32 bytes in all.
        PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_UserID, 20);

        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }

}

public class MSG_S2C_QUICK_JOIN : CPacketHeader
{
    public uint [] m_uiPeerNetID = new uint[8];
    public uint m_uiRoomNumber;
    public uint m_uiMasterNetID;
    public int m_iMemMax;
    public int m_iRoomLevel;
    public uint m_uiStartTime;
    public int m_iReturnCode;

    public MSG_S2C_QUICK_JOIN()
    {
        // All eight peer slots start at UInt32.MaxValue, the same default CPeerInfo uses for an
        // unset net ID; ConvertToClass overwrites all eight.
        for (int i = 0; i < 8; i++)
        {
            m_uiPeerNetID[i] = System.UInt32.MaxValue;
        }
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
    	int iIndex = 0;
    	m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    	m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // Eight 4-byte peer IDs fill offsets 4-35, then six 4-byte room fields follow, 60 bytes in
        // all.
        for (int i = 0; i < 8; i++)
        {
            m_uiPeerNetID[i] = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        }

        m_uiRoomNumber = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_uiMasterNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
    	m_iMemMax = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    	m_iRoomLevel = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    	m_uiStartTime = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
    	m_iReturnCode = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    }
}

public class MSG_S2C_JOIN_USER : CPacketHeader
{
    /// <summary>
    /// Created once with the packet and refilled in place by every decode.
    /// </summary>
    public CPeerInfo m_PeerInfo = new CPeerInfo();

    public MSG_S2C_JOIN_USER()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        m_PeerInfo.m_uiNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        // The nickname is a 20-character UTF-16 slot (40 bytes); the image and nation code are
        // 256- and 8-byte ASCII slots, the same widths MSG_C2S_LOGIN writes. The record is 4 + 40
        // + 4 + 4 + 256 + 8 = 316 bytes after the header.
        m_PeerInfo.m_strUserNickName = PacketIncDec.decPacket_UniString(ref packetByte, ref iIndex, 20);
        m_PeerInfo.m_iTicket = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
        m_PeerInfo.m_iStamp = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
        m_PeerInfo.m_ProfileImage = PacketIncDec.decPacket_AncString(ref packetByte, ref iIndex, 256);
        m_PeerInfo.m_NationCode = PacketIncDec.decPacket_AncString(ref packetByte, ref iIndex, 8);
    }

}

public class MSG_S2C_MAKE_ROOM : CPacketHeader
{
    public uint m_uiRoomNumber;
    public int m_iMemMax;
    public int m_iRoomLevel;
    public uint m_uiStartTime;
    public int m_iReturnCode;

    public MSG_S2C_MAKE_ROOM()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // Five 4-byte fields after the header make 24 bytes; unlike MSG_S2C_QUICK_JOIN, no master
        // net ID sits between room number and member max.
        m_uiRoomNumber = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_iMemMax = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
        m_iRoomLevel = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
        m_uiStartTime = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_iReturnCode = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    }

}

public class MSG_S2C_LEAVE_ROOM : CPacketHeader
{
    public int m_iReturnCode;

    public MSG_S2C_LEAVE_ROOM()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // Only a 4-byte return code follows the header.
        m_iReturnCode = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    }

}

public class MSG_S2C_LEAVE_USER : CPacketHeader
{
    public uint m_uiLeaveNetID;
    public uint m_uiMasterNetID;
    public MSG_S2C_LEAVE_USER()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // The leaving user's ID is at offset 4, the master's at offset 8.
        m_uiLeaveNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_uiMasterNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
    }

}

/// <summary>
/// Carries no body; the inherited decoder reads only size and protocol.
/// </summary>
public class MSG_S2C_END_WAIT_ROOM : CPacketHeader
{
    public MSG_S2C_END_WAIT_ROOM()
    {
    }
}
