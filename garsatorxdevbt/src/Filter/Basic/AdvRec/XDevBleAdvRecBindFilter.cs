/*
 * Accepts advertisement records that carry a bind pack. The manufacturer id and pack flag must
 * match the fixed constants, and the masked rest must unmask to exactly the pack's remaining size.
 * The clear header and the unmasked bytes are joined and converted to DevSaBwBindAdvPack.
 * Exceptions during the scan are logged and give false.
 */
using ns.lib.common;
using ns.protocol.xdev.sabw.ble;
using Plugin.BLE.Abstractions;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using garsator.xdev.bt.Encrypt;

namespace garsator.xdev.bt.Filter.Basic.AdvRec
{
    public class XDevBleAdvRecBindFilter : IXDevBtLeFilter_T<IList<AdvertisementRecord>>
    {
        protected IMyLog Logger;
        protected IBleConnectorEncrypt EncryptSvc;


        public XDevBleAdvRecBindFilter(IMyLog logger, IBleConnectorEncrypt encryptSvc)
        {
            Logger = logger;
            EncryptSvc = encryptSvc;
        }


        public bool IsMatch(IList<AdvertisementRecord> advRecs)
        {
            try
            {
                foreach (var item in advRecs)
                {
                    if (IsLegalAdvRec(item)) { return true; }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return false;
        }

        protected bool IsLegalAdvRec(AdvertisementRecord rec)
        {
            // tipe adv
            if (AdvertisementRecordType.ManufacturerSpecificData != rec.Type) { return false; }
            if (null == rec.Data) { return false; }

            var plainHeadLen = DevSaBwBleConst.ManufactureIdLen + DevSaBwBleConst.BindPackFlagLen;
            // The payload must be longer than the clear header, so at least one masked byte
            // follows it.
            if (rec.Data.Length <= plainHeadLen) { return false; }

            // Both fields are read little-endian. For example, Data starting 0x34, 0x12 gives man
            // 0x1234.
            var man = ((rec.Data[1] << 8) | rec.Data[0]);
            if (DevSaBwBleConst.ManafactureId != man) { return false; }
            var packFlag = ((rec.Data[3] << 8) | rec.Data[2]);
            if (DevSaBwBleConst.BindPackFlag != packFlag) { return false; }

            var cryptData = new byte[rec.Data.Length - plainHeadLen];
            Array.Copy(rec.Data, plainHeadLen, cryptData, 0, cryptData.Length);
            // Everything after the clear header is unmasked through the shared encryption service.
            var plainData = EncryptSvc.Unmask(cryptData);

            var packPlainLen = Marshal.SizeOf(typeof(DevSaBwBindAdvPack)) - plainHeadLen;
            // A size mismatch means the record is some other pack, or a pack masked differently,
            // and is rejected without conversion.
            if (plainData.Length != packPlainLen) { return false; }

            // The header is copied unchanged and the unmasked bytes follow it, rebuilding the byte
            // layout of the whole struct.
            var packAll = new byte[plainHeadLen + packPlainLen];
            Array.Copy(rec.Data, 0, packAll, 0, plainHeadLen);
            Array.Copy(plainData, 0, packAll, plainHeadLen, packPlainLen);

            Convertor.BytesToStruct(packAll, typeof(DevSaBwBindAdvPack));
            return true;
        }
    }
}
