/*
 * Holds a device key table and its row count; Unmask passes both to a TableMask, while MaskUuid
 * XORs without it, so running MaskUuid on its own output gives back the original uuid.
 */
using ns.garsator.encrypt;
using ns.lib.common.encrypt;
using garsator.xdev.bt.Encrypt;

namespace garsator.xdev.bt.Connector
{
    // advertisement masking with the key table the device shares
    public class XDevBleConnectorEncrypt : IBleConnectorEncrypt
    {
        protected byte[] KeyTable;
        protected byte NumOfRow;
        protected ITableMask MaskSvc;

        public XDevBleConnectorEncrypt(byte[] keyTable, byte numOfRow)
        {
            KeyTable = keyTable;
            NumOfRow = numOfRow;
            MaskSvc = new TableMask();
        }

        public byte[] Unmask(byte[] masked)
        {
            return MaskSvc.Unmask(KeyTable, NumOfRow, masked);
        }

        // each uuid byte XORed with the first row of the table
        public byte[] MaskUuid(byte[] uuid)
        {
            // Integer division, so a 64-byte table of 4 rows gives width 16 and a 16-byte uuid
            // uses key bytes 0 to 15 once each; a NumOfRow of 0 throws DivideByZeroException.
            int rowWidth = KeyTable.Length / NumOfRow;
            byte[] masked = new byte[uuid.Length];
            for (int i = 0; i < uuid.Length; i++)
            {
                masked[i] = (byte)(uuid[i] ^ KeyTable[i % rowWidth]);
            }
            return masked;
        }
    }
}
