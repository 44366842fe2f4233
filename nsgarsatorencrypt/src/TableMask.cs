/*
 * Masks a byte array by XORing it with one row of a key table, where both the row and a perturbing
 * byte are drawn at random on each call and stored as a two-byte header in front of the output.
 * Unmask reads that header back, rebuilds the same row key through CalcKeyArr and XORs again, so
 * both calls must be given the same table and row count.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using ns.lib.common.encrypt;

namespace ns.garsator.encrypt
{
    public class TableMask : ITableMask
    {
        protected byte[] CalcKeyArr(byte[] keyTable, int numOfRow, byte index, byte random)
        {
            // Integer division means trailing table bytes are never used when the length is not a
            // multiple of numOfRow, e.g. a 10-byte table with 3 rows gives width 3 and ignores
            // byte 9.
            int rowWidth = keyTable.Length / numOfRow;
            byte[] keyArr = new byte[rowWidth];
            // Any index value maps onto a valid row, e.g. index 7 with 3 rows of width 4 picks row
            // 1, starting at position 4.
            int keyStartPos = (index % numOfRow) * rowWidth;
            Array.Copy(keyTable, keyStartPos, keyArr, 0, keyArr.Length);
            for (int i = 0; i<rowWidth; i++)
            {
                // Only even positions are perturbed by the random byte; odd positions keep the
                // table values.
                if (i % 2 == 0)
                {
                    keyArr[i] = Convert.ToByte(keyArr[i] ^ random);
                }
            }
            return keyArr;
        }
        public byte[] Mask(byte[] keyTable, int numOfRow, byte[] plainArr)
        {
            // Two extra bytes hold the index and random header ahead of the masked data.
            byte[] cipherArr = new byte[plainArr.Length + 2];
            byte[] randomBytes = new byte[2];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            byte index = randomBytes[0];
            byte random = randomBytes[1];
            byte[] keyArr = CalcKeyArr(keyTable, numOfRow, index, random);
            cipherArr[0] = index;
            cipherArr[1] = random;
            for (int i = 0; i<plainArr.Length; i++)
            {
                // The row key repeats cyclically when the data is longer than one row.
                byte cipherFactor = keyArr[i % keyArr.Length];
                cipherArr[i + 2] = Convert.ToByte(plainArr[i] ^ cipherFactor);
            }
            return cipherArr;
        }

        public byte[] Unmask(byte[] keyTable, int numOfRow, byte[] enArr)
        {
            // The first two bytes must be the header that Mask wrote; an input of exactly two
            // bytes yields an empty result.
            byte index = enArr[0];
            byte random = enArr[1];
            byte[] keyArr = CalcKeyArr(keyTable, numOfRow, index, random);
            byte[] cipherArr = new byte[enArr.Length - 2];
            Array.Copy(enArr, 2, cipherArr, 0, cipherArr.Length);
            for (int i = 0; i < cipherArr.Length; i++)
            {
                byte cipherFactor = keyArr[i % keyArr.Length]; 
                cipherArr[i] = Convert.ToByte(cipherArr[i] ^ cipherFactor);
            }
            return cipherArr;
        }
    }
}
