/*
 * Wraps a 32-bit int and decodes packed fields from it: bits 0-15 hold the sequence number, 16-21
 * the create type, 22-25 the server type, 26-30 the shard ID, and bit 31 the time-limit flag. The
 * create type drives the cash, premium-member and limited-edition checks.
 */
using System;

public class sSerialNumber
{
    private int bits;

    public sSerialNumber()
    {
        this.bits = 0;
    }

    public sSerialNumber(int val)
    {
        this.bits = val;
    }

    public int Bits
    { get { return bits; } }

    /// <summary>
    /// Because of the short cast, values above 0x7FFF come out negative.
    /// </summary>
    public short SequenceNumber
    { get { return (short)((bits & 0xFFFF)); } }

    int CreateTypeVal
    { get { return (bits & 0x003F0000) >> 16; } }

    public eCreateType CreateType
    { get { return (eCreateType)CreateTypeVal; } }

    public int ServerType
    { get { return (bits & 0x03C00000) >> 22; } }
    
    /// <summary>
    /// For example, bits 0x84050003 give shard 1, server type 0, create type 5, sequence 3, and
    /// time-limited true.
    /// </summary>
    public int ShardID
    { get { return (bits & 0x7c000000) >> 26; } }

    /// <summary>
    /// The mask is a uint literal, so both operands widen to long; a negative bits value
    /// sign-extends, so bit 31 still reads as set.
    /// </summary>
    public bool IsTimeLimited
    { get { return (0 != (bits & 0x80000000)); } }

    public bool IsCashItem()
    {
        eCreateType t = CreateType;

        // Cash items are the eight shop create types: web and game shops, each with member and
        // limited variants.
        return t == eCreateType.WebShop ||
               t == eCreateType.GameShop ||
               t == eCreateType.WebShopMember ||
               t == eCreateType.GameShopMember ||
               t == eCreateType.WebShopLimited ||
               t == eCreateType.GameShopLimited ||
               t == eCreateType.WebShopMemberLimited ||
               t == eCreateType.GameShopMemberLimited;
    }

    public bool IsPremiumMemberItem()
    {
        eCreateType t = CreateType;

        return t == eCreateType.GameShopMember ||
               t == eCreateType.GameShopMemberLimited ||
               t == eCreateType.WebShopMember ||
               t == eCreateType.WebShopMemberLimited;
    }

    public bool IsLimitedEditionItem()
    {
        eCreateType t = CreateType;

        return t == eCreateType.GameShopLimited ||
               t == eCreateType.GameShopMemberLimited ||
               t == eCreateType.WebShopLimited ||
               t == eCreateType.WebShopMemberLimited;
    }

    override public String ToString()
    {
        return string.Format("expires={0} shardid={1} servertype={2} create={3} seq=0x{4:X4} bits=0x{5:X8}",
                                IsTimeLimited,
                                ShardID,
                                ServerType,
                                (int)CreateType,
                                SequenceNumber,
                                Bits);
    }
}
