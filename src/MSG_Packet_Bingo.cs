/*
 * Bingo packets: an outgoing header-only claim and an incoming notice carrying one user's net ID.
 */
using UnityEngine;

public class MSG_C2S_BINGO : CPacketHeader
{
    public MSG_C2S_BINGO()
    {
        m_usProtocol = 29185;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        // Writes only the header, so the packet is 4 bytes with size 4.
        base.ConvertToByte(ref packetByte, ref iIndex);
    }
}

public class MSG_S2C_BINGO_USER : CPacketHeader
{
    public uint m_uiBingoUserNetID;

    public MSG_S2C_BINGO_USER()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // The net ID sits at offset 4, right after the header.
        m_uiBingoUserNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
    }

}
