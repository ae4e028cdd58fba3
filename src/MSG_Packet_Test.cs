/*
 * Header-only test pair: the outgoing packet uses the base encoder (4 bytes) and the incoming one
 * reads only size and protocol.
 */
using UnityEngine;

public class MSG_C2S_TEST : CPacketHeader
{
	public MSG_C2S_TEST()
	{
		m_usProtocol = 16387;
	}
}

class MSG_S2C_TEST : CPacketHeader
{
	public MSG_S2C_TEST()
	{
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
    	int iIndex = 0;
    	m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    	m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
	}
}
