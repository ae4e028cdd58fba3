/*
 * Byte-level helpers that write values into and read them out of packet buffers at a moving index,
 * plus data holders for user, peer and NPC state. Each writer stores at i and advances i by the
 * field width; each reader does the same, so both sides must call them in the same order. Numbers
 * go through BitConverter, so byte order is the host's.
 */
using UnityEngine;

public class PacketIncDec
{
	
	public static void incPacket(ref byte[] p, ref int i, uint v)
	{
        byte[] tmpByte = System.BitConverter.GetBytes(v);

        // The destination must have room at i; BlockCopy throws rather than growing the array.
        System.Buffer.BlockCopy(tmpByte, 0, p, i, tmpByte.Length);
		i += sizeof(uint);
	}
	
	public static void incPacket(ref byte[] p, ref int i, int v)
	{
        byte[] tmpByte = System.BitConverter.GetBytes(v);

        System.Buffer.BlockCopy(tmpByte, 0, p, i, tmpByte.Length);
		i += sizeof(int);
	}
	
	public static void incPacket(ref byte[] p, ref int i, ushort v)
	{
        byte[] tmpByte = System.BitConverter.GetBytes(v);

        System.Buffer.BlockCopy(tmpByte, 0, p, i, tmpByte.Length);
		i += sizeof(ushort);
	}
	
	public static void incPacket(ref byte[] p, ref int i, short v)
	{
        byte[] tmpByte = System.BitConverter.GetBytes(v);

        System.Buffer.BlockCopy(tmpByte, 0, p, i, tmpByte.Length);
		i += sizeof(short);
	}
	
	public static void incPacket(ref byte[] p, ref int i, bool v)
	{
        byte[] tmpByte = System.BitConverter.GetBytes(v);

        System.Buffer.BlockCopy(tmpByte, 0, p, i, tmpByte.Length);
		i+= sizeof(bool);
	}

    /// <summary>
    /// Length-prefixed form: a 4-byte byte count, then UTF-16 bytes, so "ab" advances i by 4 + 4 =
    /// 8.
    /// </summary>
    public static void incPacket(ref byte[] p, ref int i, string v)
    {
        byte[] copyByte = System.Text.Encoding.Unicode.GetBytes(v);
        byte[] lenByte = System.BitConverter.GetBytes(copyByte.Length);
        System.Array.ConstrainedCopy(lenByte, 0, p, i, lenByte.Length);
        i += sizeof(int);
        System.Array.ConstrainedCopy(copyByte, 0, p, i, copyByte.Length);
        i += copyByte.Length;
    }

    /// <summary>
    /// Writes the ASCII bytes at i but advances by the slot width, not the string length; unwritten
    /// slot bytes keep what the buffer already held. E.g. "ab" in a 20-byte slot writes 2 bytes and
    /// moves i by 20.
    /// </summary>
    public static void incAncPacket(ref byte[] p, ref int i, string v, int DstLength)
    {        
        byte[] copyByte = System.Text.Encoding.ASCII.GetBytes(v);
        System.Buffer.BlockCopy(copyByte, 0, p, i, copyByte.Length);
        i += DstLength;
    }
    /// <summary>
    /// DstLength counts UTF-16 characters, so i advances by twice that: a 20-character slot spans
    /// 40 bytes.
    /// </summary>
    public static void incUniPacket(ref byte[] p, ref int i, string v, int DstLength)
    {
        byte[] copyByte = System.Text.Encoding.Unicode.GetBytes(v);
        System.Buffer.BlockCopy(copyByte, 0, p, i, copyByte.Length);
        i += DstLength * 2;
    }

	/// <summary>
	/// Flips every byte from offset 4 on with a fixed mask, leaving size and protocol readable;
	/// applying it twice restores the original.
	/// </summary>
	public static void xorPacket(ref byte[] p)
	{
		for(int i=4; i<p.Length; i++)
		{
			p[i] = (byte)(p[i]^0x7D);
		}
	}
	
	public static uint decPacket_uint(ref byte[] p, ref int i)
	{
        uint value = System.BitConverter.ToUInt32(p, i);
		i += sizeof(uint);
		
		return value;
	}
	
	
	public static int decPacket_int(ref byte[] p, ref int i)
	{
        int value = System.BitConverter.ToInt32(p, i);
		i += sizeof(int);
		
		return value;
	}
	
	
	public static short decPacket_short(ref byte[] p, ref int i)
	{
        short value = System.BitConverter.ToInt16(p, i);
		i += sizeof(short);
		
		return value;
	}
	
	
	public static ushort decPacket_ushort(ref byte[] p, ref int i)
	{
        // Read as a signed short and cast back; the 16 bits are unchanged, so values above 32767
        // come out intact.
        ushort value = (ushort)System.BitConverter.ToInt16(p, i);
		i += sizeof(ushort);
		
		return value;
	}
	
	
	public static bool decPacket_bool(ref byte[] p, ref int i)
	{
        bool value = System.BitConverter.ToBoolean(p, i);
		i += sizeof(bool);
		
		return value;
	}

    public static string decPacket_AncString(ref byte[] p, ref int i, int SrcLength)
    {
        // Decodes the whole slot and advances by its full width, then cuts at the first NUL: an
        // 8-byte slot holding "AB" and six zeros yields "AB" and moves i by 8.
        string temp = System.Text.Encoding.ASCII.GetString(p, i, SrcLength);
        i += SrcLength;
        int end = temp.IndexOf('\0');
        return end < 0 ? temp : temp.Substring(0, end);
    }

    public static string decPacket_UniString(ref byte[] p, ref int i, int SrcLength)
    {
        // SrcLength is in characters, so 2 * SrcLength bytes are decoded and skipped, matching
        // incUniPacket's slot size.
        string temp = System.Text.Encoding.Unicode.GetString(p, i, SrcLength * 2);
        i += SrcLength * 2;
        int end = temp.IndexOf('\0');
        return end < 0 ? temp : temp.Substring(0, end);
    }
}

public class MyInfo
{
    public string m_strUserNickName;

    public int m_iCoin;
    public int m_iChip;
    public int m_iLevel;
    public int m_iExp;
    public int[] m_iPowerItem;

    public MyInfo()
    {
        m_iPowerItem = new int[3];
    }
}

public class CUserState
{
    public string m_UserID;
    public int m_iState;
}

public class CPeerInfo : System.IEquatable<CPeerInfo>, System.IComparable
{
    public uint m_uiNetID;
    public string m_strUserNickName;
    public int m_iTicket;
    public int m_iStamp;
    public string m_ProfileImage;
    public string m_NationCode;

    public CPeerInfo()
    {
        // UInt32.MaxValue until a packet fills in the net ID.
        m_uiNetID = System.UInt32.MaxValue;
    }

    // implementation of IComparable
    public int CompareTo(object obj)
    {
        // Orders peers by net ID alone; anything that is not a CPeerInfo, null included, throws
        // ArgumentException.
        if (obj is CPeerInfo)
        {
            CPeerInfo Peer = obj as CPeerInfo;
            return this.m_uiNetID.CompareTo(Peer.m_uiNetID);
        }
        throw new System.ArgumentException("Object is not a CPeerInfo");
    }

    //implementation of IEquatable
    public bool Equals(CPeerInfo other)
    {
        // Peers are equal when their net IDs match, whatever their other fields hold; null is
        // never equal.
        if (other == null)
            return false;

        if (this.m_uiNetID == other.m_uiNetID)
            return true;
        else
            return false;
    }
}

public class CNpcMark
{
    /// <summary>
    /// These defaults remain until MSG_S2C_MARKNUMBER_NPC decodes into the entry.
    /// </summary>
    public uint m_uiNetID = uint.MaxValue;
    public int m_iTicketNumber = -1;
    public int m_iNumberPosition = -1;
}
