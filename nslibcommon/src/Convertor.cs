/*
 * Converts between marshalable structs and raw bytes by copying through a temporary block of
 * unmanaged memory, which is freed before each method returns.
 */
namespace ns.lib.common;

using System;
using System.Runtime.InteropServices;

public class Convertor
{
    public static byte[] StructToBytes(object structObj)
    {
        // The byte length is the struct's marshaled size, which can differ from its managed size.
        var size = Marshal.SizeOf(structObj);
        var bytes = new byte[size];
        var structPtr = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(structObj, structPtr, false);
        Marshal.Copy(structPtr, bytes, 0, size);

        Marshal.FreeHGlobal(structPtr);
        return bytes;
    }


    /// <summary>
    /// Uses the size given by the caller instead of the marshaled size for both the buffer and the
    /// unmanaged block.
    /// </summary>
    public static byte[] StructToBytes(object structObj, int size)
    {
        var bytes = new byte[size];

        var structPtr = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(structObj, structPtr, false);
        Marshal.Copy(structPtr, bytes, 0, size);

        Marshal.FreeHGlobal(structPtr);
        return bytes;
    }

    public static object BytesToStruct(byte[] bytes, Type type)
    {
        var size = Marshal.SizeOf(type);

        // Input shorter than the struct's marshaled size gives null, and any bytes past that size
        // are ignored.
        if (size > bytes.Length)
        {
            return null;
        }

        var structPtr = Marshal.AllocHGlobal(size);
        Marshal.Copy(bytes, 0, structPtr, size);

        var obj = Marshal.PtrToStructure(structPtr, type);
        Marshal.FreeHGlobal(structPtr);
        return obj;
    }
}
