/*
 * Holds classic hash functions; it currently has only DJBX33A.
 */
using System.Text;
using System;

namespace ns.lib.common;

/// <summary>
/// 哈希实用类
/// 暂时保存一些经典的哈希函数
/// </summary>
public class HashUtil
{
    /// <summary>
    /// DJBX33A哈希.
    /// </summary>
    public static ulong DJBX33AHash(string s)
    {
        // Multiplies by 33 and adds each UTF-8 byte, wrapping on overflow. Null counts as empty
        // and hashes to 0. For example, "ab" gives 33 * 97 + 98 = 3299.
        ulong hash = 0;

        s = s ?? "";

        byte[] bytes = Encoding.UTF8.GetBytes(s);

        for (int i = 0; i < bytes.Length; i++)
        {
            hash = 33 * hash + Convert.ToUInt64(bytes[i]);
        }

        return hash;
    }
}
