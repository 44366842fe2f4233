/*
 * Scrambles bytes without a key by XORing each byte with its position and then swapping adjacent
 * pairs. Unmask runs the same two steps in reverse order, and each step undoes itself when applied
 * twice.
 */
using ns.lib.common.encrypt;
using System;

namespace ns.garsator.encrypt
{
    public class XDMask : IGarsatorMask
    {
        public byte[] Mask(byte[] orgArr)
        {
            return DistubeOddOrder(ByteXor(orgArr));
        }

        public byte[] Unmask(byte[] maskArr)
        {
            return ByteXor(DistubeOddOrder(maskArr));
        }

        /// <summary>
        /// 操作模式为：先分别异或，再交换　
        /// </summary>
        private byte[] ByteXor(byte[] plainArr)
        {
            byte factor = 0x00;
            byte[] cipherArr = new byte[plainArr.Length];
            for (int i = 0; i < plainArr.Length; i++)
            {
                byte cipherByte = Convert.ToByte(plainArr[i] ^ factor);
                cipherArr[i] = cipherByte;
                // In the default unchecked context, factor wraps from 255 back to 0, so the XOR
                // pattern repeats every 256 bytes.
                factor++;
            }
            return cipherArr;
        }
        private byte[] DistubeOddOrder(byte[] arr)
        {
            byte[] newArr = new byte[arr.Length];
            int halfWidth = arr.Length / 2;
            int i = 0;
            for (i = 0; i < halfWidth; i++)
            {
                newArr[2 * i] = arr[2 * i + 1];
                newArr[2 * i + 1] = arr[2 * i];
            }
            // With an odd length the last byte has no partner and stays in place, e.g. [a,b,c]
            // becomes [b,a,c].
            if (arr.Length % 2 != 0)
            {
                newArr[newArr.Length - 1] = arr[arr.Length - 1];
            }

            return newArr;
        }
    }
}
