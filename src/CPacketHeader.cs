/*
 * Base of the packet classes, holding the two 16-bit header fields that open each packet: the
 * total size at byte 0 and the protocol at byte 2. Subclasses append body fields after the header
 * in ConvertToByte and read them back in the same order in ConvertToClass.
 */
using UnityEngine;

public class CPacketHeader
{
    protected ushort m_usSize;
    protected ushort m_usProtocol;

    public CPacketHeader()
    {
    }

    public ushort GetProtocol()
    {
        return m_usProtocol;
    }

    public ushort GetSize()
    {
        return m_usSize;
    }

    /// <summary>
    /// Reads the protocol at offset 2 without decoding anything else, so the protocol is known
    /// before choosing which class decodes the rest.
    /// </summary>
    public static ushort GetProtocolFromByte(byte[] packetByte)
    {
        int iIndex = sizeof(ushort);
        return PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    }

    public virtual void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
    	iIndex = sizeof(ushort);
    	PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);
    	// Size is written last because it is the final index; a header-only packet comes out as 4
    	// bytes with size 4.
    	m_usSize = (ushort)iIndex;
    	
    	int n = 0;
    	PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }
    
    // convert from received packet to class
    public virtual void ConvertToClass(ref byte[] packetByte)
    {
    	int iIndex = 0;
    	m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    	m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    }
}
