/*
 * Header-only connection-check pair: the outgoing packet uses the base encoder and comes out as 4
 * bytes, and the incoming one reads only size and protocol.
 */
using UnityEngine;

public class MSG_C2S_CHECK_CONNECTION : CPacketHeader
{
	public MSG_C2S_CHECK_CONNECTION()
	{
		m_usProtocol = 8208;
	}
}

class MSG_S2C_CHECK_CONNECTION : CPacketHeader
{
	public MSG_S2C_CHECK_CONNECTION()
	{
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
    	int iIndex = 0;
    	m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    	m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
	}
}
