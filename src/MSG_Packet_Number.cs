/*
 * Packets for calling and marking numbers: the server announces a number, the client reports a
 * mark by ticket and position, and the server relays marks made by one user or, in a single
 * packet, by seven NPC entries. All follow the shared header-then-fields layout.
 */
using UnityEngine;

public class MSG_S2C_SAYNUMBER : CPacketHeader
{
	public int m_iNumber;
	public MSG_S2C_SAYNUMBER()
	{
	}

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        
    	m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    	m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    	
    	m_iNumber = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    }
}

public class MSG_C2S_MARKNUMBER : CPacketHeader
{
    public int m_iTicketNumber;
    public int m_iNumberPosition;

    public MSG_C2S_MARKNUMBER()
    {
        m_usProtocol = 26881;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iTicketNumber);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iNumberPosition);
        
        // 4 header + 4 ticket + 4 position = 12 bytes.
        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }
}

public class MSG_S2C_MARKNUMBER_USER : CPacketHeader
{
    public uint m_uiNetID;
    public int m_iTicketNumber;
    public int m_iNumberPosition;

    public MSG_S2C_MARKNUMBER_USER()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;

        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // The relayed mark puts the marking user's net ID ahead of the same ticket and position
        // fields that MSG_C2S_MARKNUMBER sends.
        m_uiNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_iTicketNumber = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
        m_iNumberPosition = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    }
}

public class MSG_S2C_MARKNUMBER_NPC : CPacketHeader
{
    public CNpcMark[] m_NpcMark;

    public MSG_S2C_MARKNUMBER_NPC()
    {
        // Entries are created up front so ConvertToClass can fill them in place; each decode
        // reuses these objects, so any reference held to one sees the new values.
        m_NpcMark = new CNpcMark[7];

        for (int i = 0; i < 7; i++)
        {
            m_NpcMark[i] = new CNpcMark();
        }

    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;

        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // Exactly seven 12-byte records follow the header: an 84-byte body, 88 bytes in all.
        for (int i = 0; i < 7; i++)
        {
            m_NpcMark[i].m_uiNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
            m_NpcMark[i].m_iTicketNumber = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
            m_NpcMark[i].m_iNumberPosition = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
        }

    }
}
