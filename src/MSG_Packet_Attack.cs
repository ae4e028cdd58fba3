/*
 * Packet classes for attacks: client requests serialise their fields into a caller-supplied
 * buffer, and server notices decode theirs from a received one. Each encoder skips the 2-byte size
 * slot, writes the protocol and its fields, then back-fills the final index as the size at offset
 * 0. Each decoder reads size, protocol and fields at fixed offsets in the order the sender wrote
 * them.
 */
using UnityEngine;

public class MSG_C2S_ATTACK : CPacketHeader
{
    public uint m_uiNetID;
    public ushort m_usAttackType;

    public MSG_C2S_ATTACK()
    {
        m_usProtocol = 28673;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        // Start past the size slot, which can only be filled once the body length is known.
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_uiNetID);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usAttackType);

        // The final index is the byte count: 2 size + 2 protocol + 4 net ID + 2 attack type = 10.
        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }
}

public class MSG_S2C_ATTACK_TARGET : CPacketHeader
{
    public uint m_uiAttackerNetID;
    public ushort m_usAttackType;

    public MSG_S2C_ATTACK_TARGET()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // The body starts at offset 4: a 4-byte attacker ID, then a 2-byte attack type, 10 bytes
        // in all.
        m_uiAttackerNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_usAttackType = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
    }
}

public class MSG_C2S_ATTACK_RESULT : CPacketHeader
{
    public uint m_uiAttackerNetID;
    public ushort m_usAttackType;
    public int m_iReturnCode;

    public MSG_C2S_ATTACK_RESULT()
    {
        m_usProtocol = 29444;
    }

    public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
    {
        iIndex = sizeof(ushort);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);

        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_uiAttackerNetID);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usAttackType);
        PacketIncDec.incPacket(ref packetByte, ref iIndex, m_iReturnCode);

        // 4 header + 4 attacker ID + 2 type + 4 return code = 14 bytes.
        m_usSize = (ushort)iIndex;

        int n = 0;
        PacketIncDec.incPacket(ref packetByte, ref n, m_usSize);
    }
}

public class MSG_S2C_ATTACK : CPacketHeader
{
    public uint m_uiAttackerNetID;
    public int m_iReturnCode;

    public MSG_S2C_ATTACK()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // Attacker ID at offset 4, then the return code at offset 8.
        m_uiAttackerNetID = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_iReturnCode = PacketIncDec.decPacket_int(ref packetByte, ref iIndex);
    }
}

public class MSG_S2C_ATTACK_USER : CPacketHeader
{
    public uint m_uiAttacker;
    public uint m_uiAttacked;
    public ushort m_usAttackType;
    public uint m_uiTime;

    public MSG_S2C_ATTACK_USER()
    {
    }

    public override void ConvertToClass(ref byte[] packetByte)
    {
        int iIndex = 0;
        m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);

        // Body order is attacker, attacked, type, time: 4 + 4 + 2 + 4 bytes after the header, 18
        // in all.
        m_uiAttacker = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_uiAttacked = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
        m_usAttackType = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
        m_uiTime = PacketIncDec.decPacket_uint(ref packetByte, ref iIndex);
    }
}
