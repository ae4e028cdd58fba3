/*
 * Reset-mark packets carrying two 25-entry grids of 16-bit mark positions, sent by the client and
 * relayed by the server together with the sending user's net ID.
 */
using UnityEngine;

public class MSG_C2S_RESET_MARK : CPacketHeader
{
    public ushort[] m_usLeftMarkPos = new ushort[25];
    public ushort[] m_usRightMarkPos = new ushort[25];

    public MSG_C2S_RESET_MARK()
    {
        m_usProtocol = 28676;
    }

    /// <summary>
    /// Stores the caller's arrays themselves, not copies, so changes made to them before encoding
    /// are what gets sent.
    /// </summary>
    public MSG_C2S_RESET_MARK(ushort[] leftMarkPos, ushort[] rightMarkPos)
    {
        m_usProtocol = 28676;
        m_usLeftMarkPos = leftMarkPos;
        m_usRightMarkPos = rightMarkPos;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        // Exactly 25 entries are read from each array, so each must hold at least 25; a null right
        // array is sent as 25 zeros. Total: 4 + 50 + 50 = 104 bytes.
        for (int i = 0; i < 25; i++)
        {
            PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usLeftMarkPos[i]);
        }
        for (int i = 0; i < 25; i++)
        {
            if (null != m_usRightMarkPos)
                PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usRightMarkPos[i]);
            else
                PacketIncDec.incPacket(ref packetByte, ref iIndex, (ushort)0);
        }

        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }
}

public class MSG_S2C_RESET_MARK_USER : CPacketHeader
{
    public ushort[] m_usLeftMarkPos;
    public ushort[] m_usRightMarkPos;
    public uint m_uiNetID = uint.MaxValue;

    public MSG_S2C_RESET_MARK_USER()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // The net ID comes before the grids here, so the layout is 4 + 4 + 50 + 50 = 108 bytes.
        m_uiNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);

        // Fresh arrays on each decode, so arrays handed out by an earlier decode keep their
        // values.
        m_usLeftMarkPos = new ushort[25];

        for (int i = 0; i < 25; i++)
        {
            m_usLeftMarkPos[i] = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        }

        m_usRightMarkPos = new ushort[25];

        for (int i = 0; i < 25; i++)
        {
            m_usRightMarkPos[i] = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        }
    }
}
