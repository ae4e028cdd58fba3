/*
 * Login request and reply. The request packs fixed-width string slots, so its length is the same
 * for any input: 4 header + 4 version + 20 ASCII ID + 40 UTF-16 nickname + 256 ASCII image + 8
 * ASCII code = 332 bytes.
 */
using UnityEngine;

public class MSG_C2S_LOGIN : CPacketHeader
{
	public uint m_uiVersion;
    public string m_strUserID;
    public string m_strNickName;
    public string m_strProfileImage;
    public string m_strNationCode;

    public MSG_C2S_LOGIN()
	{
		m_usProtocol = 25345;
	}

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);

        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_uiVersion);
        PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_strUserID, 20);
        // The nickname slot is 20 UTF-16 characters and so takes 40 bytes, unlike the ASCII slots,
        // whose widths are in bytes.
        PacketIncDec.incUniPacket(ref packetByte, ref iIndex, m_strNickName, 20);
        PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_strProfileImage, 256);
        PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_strNationCode, 8);

        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }

}

public class MSG_S2C_LOGIN : CPacketHeader
{
	public int nRetCode;
    public string m_NextServerIP;

	public MSG_S2C_LOGIN()
	{
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
    	int iIndex = 0;

    	m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    	m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

    	nRetCode = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
        // The server address is a 16-character UTF-16 slot (32 bytes), cut at its first NUL.
        m_NextServerIP = PacketIncDec.decPacket_UniString(ref packetByte, ref iIndex, 16);
	}
}
