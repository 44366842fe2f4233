/*
 * Reads or sets one bit in a uint, ushort or byte, where index 0 is the least significant bit.
 * Each setter returns a new value and leaves the argument unchanged.
 */
namespace ns.lib.common;

public class BitOperate
{
    /// 获取UInt32的某个位的值(0,1)
    public static byte GetUint32BitValue(uint data, byte index)
    {
        // Masks the bit and shifts it down to 0 or 1. For example, data 10 (binary 1010) with
        // index 1 gives (10 & 2) >> 1 = 1.
        return (byte)((data & (uint)(1 << index)) >> index);
    }

    // 设置UInt32的某个位的值(0,1)
    public static uint SetUint32Bitvalue(uint data, byte index, bool set)
    {
        // Setting ORs in the mask and clearing ANDs with its complement, so data 10 with index 1
        // cleared gives 8.
        return set ? (uint)((1 << index) | data) : (uint)((~(1 << index)) & data);
    }

    // 获取UInt16的某个位的值(0,1)
    public static byte GetUint16BitValue(ushort data, byte index)
    {
        return (byte)((data & (1 << index)) >> index);
    }

    // 设置UInt16的某个位的值(0,1)
    public static ushort SetUint16Bit(ushort data, byte index, bool set)
    {
        return set ? (ushort)((1 << index) | data) : (ushort)((~(1 << index)) & data);
    }

    // 获取byte类型的某个位的值(0,1)
    public static byte GetByteBitValue(byte data, byte index)
    {
        return (byte)((data & (1 << index)) >> index);
    }

    // 设置byte类型的某个位的值(0,1)
    public static byte SetByteBit(byte data, byte index, bool set)
    {
        return set ? (byte)((1 << index) | data) : (byte)((~(1 << index)) & data);
    }
}
