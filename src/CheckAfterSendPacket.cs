using UnityEngine;

/// <summary>
/// The one encoded request held while the connection and login finish; NetConnector sends it then.
/// </summary>
public class CheckAfterSendPacket
{
	public ushort m_usProtocol;
	public byte[] m_SendPacketBuffer;
	public int m_iSize;
}
