/*
 * Decodes the server's session-ready notice: after the 4-byte header comes one 4-byte net ID, read
 * from offset 4.
 */
using UnityEngine;

public class MSG_S2C_SESSION_READY : CPacketHeader
{
	public uint m_uiNetID;
	public MSG_S2C_SESSION_READY()
	{
	}

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
    	m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    	m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

    	m_uiNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
    }
}
