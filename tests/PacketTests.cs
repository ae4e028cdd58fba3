/*
 * Runs messages through the frame code in both directions. Send follows the client's outgoing path
 * and returns the trimmed frame. Receive builds a server frame by hand, passes it through
 * xorPacket and ConvertToClass, then checks the protocol and size. Fixed-width fields are
 * zero-padded, so each offset follows from the widths before it.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;

// The TCP frame: u16 size | u16 protocol | body, the body XORed with 0x7D, the header left clear.
public class PacketTests
{
	// What NetConnector.SendData writes for one message.
	static byte[] Send(CPacketHeader msg)
	{
		byte[] buffer = new byte[2800];
		int size = 0;
		// ConvertToByte sets size to the frame length, and the rest of the buffer is trimmed off
		// below.
		msg.ConvertToByte(ref buffer, ref size);
		PacketIncDec.xorPacket(ref buffer);
		return buffer.Take(size).ToArray();
	}

	// What the server sends, then what NetConnector.ProcessCommands does with the received frame.
	static T Receive<T>(ushort protocol, params byte[][] fields) where T : CPacketHeader, new()
	{
		byte[] body = fields.SelectMany(f => f).ToArray();
		byte[] data = new byte[2800];
		BitConverter.GetBytes((ushort)(4 + body.Length)).CopyTo(data, 0);
		BitConverter.GetBytes(protocol).CopyTo(data, 2);
		// Only the body is XORed and the header stays clear, so the xorPacket below must restore
		// exactly the body for the field checks to pass.
		for (int i = 0; i < body.Length; i++) data[4 + i] = (byte)(body[i] ^ 0x7D);

		PacketIncDec.xorPacket(ref data);
		Assert.Equal(protocol, CPacketHeader.GetProtocolFromByte(data));
		T msg = new T();
		msg.ConvertToClass(ref data);
		// GetSize reads the header's size field, so this checks 4 header bytes plus the body, e.g.
		// 4 + 4 + 32 = 40 for the login reply.
		Assert.Equal(4 + body.Length, msg.GetSize());
		return msg;
	}

	static byte[] U32(uint v) { return BitConverter.GetBytes(v); }
	static byte[] I32(int v) { return BitConverter.GetBytes(v); }
	/// <summary>
	/// Pads with zeros to a fixed width; a longer string makes CopyTo throw.
	/// </summary>
	static byte[] Ascii(string s, int width) { byte[] b = new byte[width]; Encoding.ASCII.GetBytes(s).CopyTo(b, 0); return b; }
	static byte[] Utf16(string s, int chars) { byte[] b = new byte[chars * 2]; Encoding.Unicode.GetBytes(s).CopyTo(b, 0); return b; }

	[Fact]
	public void ClientMessagesGoOutAsSizeProtocolAndXoredBody()
	{
		byte[] wire = Send(new MSG_C2S_LOGIN { m_uiVersion = 1406171, m_strUserID = "guest42", m_strNickName = "ぼくの名前",
			m_strProfileImage = "null", m_strNationCode = "ja_JP" });

		// 332 = 4 header + 4 version + 20 user ID + 40 nickname (20 UTF-16 chars) + 256 profile
		// image + 8 nation code.
		Assert.Equal(332, wire.Length);
		Assert.Equal(332, BitConverter.ToUInt16(wire, 0));
		Assert.Equal(0x6301, BitConverter.ToUInt16(wire, 2));
		byte[] body = wire.Skip(4).Select(b => (byte)(b ^ 0x7D)).ToArray();
		Assert.Equal(1406171u, BitConverter.ToUInt32(body, 0));
		Assert.Equal(Ascii("guest42", 20), body.Skip(4).Take(20));
		Assert.Equal(Utf16("ぼくの名前", 20), body.Skip(24).Take(40));
		Assert.Equal(Ascii("null", 256), body.Skip(64).Take(256));
		Assert.Equal(Ascii("ja_JP", 8), body.Skip(320).Take(8));

		// A header-only message (the base ConvertToByte) is just its 4 clear bytes.
		Assert.Equal(new byte[] { 4, 0, 0x01, 0x72 }, Send(new MSG_C2S_BINGO()));
	}

	[Fact]
	public void ServerMessagesReadBackTheirFields()
	{
		Assert.Equal(7u, Receive<MSG_S2C_SESSION_READY>(0x6001, U32(7)).m_uiNetID);

		MSG_S2C_LOGIN login = Receive<MSG_S2C_LOGIN>(0x6302, I32(32), Utf16("127.0.0.1", 16));
		Assert.Equal(32, login.nRetCode);
		Assert.Equal("127.0.0.1", login.m_NextServerIP);

		// Eight fixed 316-byte peer records: a wrong width shifts every later peer.
		MSG_S2C_START_GAME start = Receive<MSG_S2C_START_GAME>(0x3007, Enumerable.Range(0, 8).SelectMany(i => new[] {
			U32(100 + (uint)i), Utf16("ニック" + i, 20), I32(i % 3), I32(i), Ascii("http://pic/" + i, 256), Ascii("ko_KR", 8) }).ToArray());
		// Each record is 4 + 40 + 4 + 4 + 256 + 8 = 316 bytes, so peer 7 starts 2212 bytes into
		// the body.
		CPeerInfo last = start.m_PeerInfo[7];
		Assert.Equal(new object[] { 107u, "ニック7", 1, 7, "http://pic/7", "ko_KR" },
			new object[] { last.m_uiNetID, last.m_strUserNickName, last.m_iTicket, last.m_iStamp, last.m_ProfileImage, last.m_NationCode });
		Assert.Equal("ニック0", start.m_PeerInfo[0].m_strUserNickName);
	}
}
