/*
 * Adapts TableMask to IXDevTableEncrypt by fixing the key table and row count at construction.
 * Mask and Unmask pass both values on every call, so data masked by one instance is unmasked with
 * the same table and row count.
 */
using ns.tellania.xdevdata.dev;
using ns.lib.common.encrypt;
using ns.garsator.encrypt;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Service
{
    public class XDevTableMaskService : IXDevTableEncrypt
    {
        protected byte[] KeyTable;
        protected byte NumOfKeyTableRow;
        protected ITableMask MaskSvc;

        public XDevTableMaskService(byte[] table, byte numOfRow)
        {
            KeyTable = table;
            NumOfKeyTableRow = numOfRow;

            MaskSvc = new TableMask();
        }

        public byte[] Mask(byte[] plainArr)
        {
            return MaskSvc.Mask(KeyTable, NumOfKeyTableRow, plainArr);
        }

        public byte[] Unmask(byte[] maskedArr)
        {
            return MaskSvc.Unmask(KeyTable, NumOfKeyTableRow, maskedArr);
        }
    }
}
