/*
 * Accepts advertisement records that carry a connect pack. The manufacturer id and pack flag come
 * from the clear header. The masked remainder is unmasked, joined back to the header and converted
 * to DevSaBwConnAdvPack. The decoded fields are written to the debug log. Then each non-null field
 * of the comparison is checked, and each mismatch is logged as an error. IsMatch tries the records
 * in order and stops at the first one that passes. An exception is logged and gives false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using ns.lib.common;
using ns.protocol.xdev.sabw.ble;
using Plugin.BLE.Abstractions;
using Newtonsoft.Json;
using System.Linq;
using garsator.xdev.bt.Encrypt;
using garsator.xdev.bt.Filter.Comparison.AdvRec;

namespace garsator.xdev.bt.Filter.Basic.AdvRec
{
    public class XDevBleAdvRecConnFilter : IXDevBtLeFilter_T<IList<AdvertisementRecord>>
    {
        protected IMyLog Logger;
        protected IBleConnectorEncrypt EncryptSvc;


        /// <summary>
        /// This comparison is set once in the constructor. The public Comparision property only
        /// reads it.
        /// </summary>
        protected XDevAdvRecConnComparasion comparision;

        public XDevAdvRecConnComparasion Comparision
        {
            get { return comparision; }
        }


        public XDevBleAdvRecConnFilter(IMyLog logger, IBleConnectorEncrypt encryptSvc, XDevAdvRecConnComparasion comparision)
        {
            Logger = logger;
            EncryptSvc = encryptSvc;
            this.comparision = comparision;
        }


        /// <summary>
        /// Any exception from Unmask, the conversion or the id loop ends the scan, and the records
        /// after it are not checked.
        /// </summary>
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

            // 确定我们自己的广播包
            var plainHeadLen = DevSaBwBleConst.ManufactureIdLen + DevSaBwBleConst.BindPackFlagLen;
            // A payload no longer than the clear header has nothing to unmask and is rejected.
            if (rec.Data.Length <= plainHeadLen) { return false; }

            // Manufacturer id and pack flag are little-endian. Bytes 0x34, 0x12 give 0x1234, and
            // comparing it as ushort? against a set comparison value is a plain value test.
            var man = ((rec.Data[1] << 8) | rec.Data[0]);
            if (comparision.ManualfactureId != null)
            {
                if ((ushort?)man != comparision.ManualfactureId) { return false; }
            }

            var packFlag = ((rec.Data[3] << 8) | rec.Data[2]);
            if (comparision.PackFlag != null)
            {
                if ((ushort?)packFlag != comparision.PackFlag) { return false; }
            }

            // 解码
            var cryptData = new byte[rec.Data.Length - plainHeadLen];
            // Only the bytes after the clear header are masked, so only those are passed to
            // Unmask.
            Array.Copy(rec.Data, plainHeadLen, cryptData, 0, cryptData.Length);
            var plainData = EncryptSvc.Unmask(cryptData);

            var packPlainLen = Marshal.SizeOf(typeof(DevSaBwConnAdvPack)) - plainHeadLen;
            // The unmasked length must equal the struct size minus the header, or the rebuilt
            // buffer would not fit DevSaBwConnAdvPack.
            if (plainData.Length != packPlainLen) { return false; }

            // 拼接解密
            var packAll = new byte[plainHeadLen + packPlainLen];
            // Header and unmasked bytes are joined back into struct order before conversion.
            Array.Copy(rec.Data, 0, packAll, 0, plainHeadLen);
            Array.Copy(plainData, 0, packAll, plainHeadLen, packPlainLen);

            var pack = (DevSaBwConnAdvPack)Convertor.BytesToStruct(packAll, typeof(DevSaBwConnAdvPack));
            // The debug text is built for every well-formed pack, before any field check, so packs
            // that are rejected later are logged too.
            var debugSb = new StringBuilder();
            debugSb.Append($"\r\ndecode adv pack data as follow:");
            debugSb.Append($"\r\nman:{pack.ManualfactureId:X4}");
            debugSb.Append($"\r\npackFlg:{pack.PackFlag:X4}");
            debugSb.Append($"\r\nver:{pack.Ver}");
            debugSb.Append($"\r\nbasic.model:{pack.DevBscInfo.Model}");
            debugSb.Append($"\r\nbasic.swVer:{pack.DevBscInfo.SwVer}");
            debugSb.Append($"\r\nbasic.id:");
            foreach (var item in pack.DevBscInfo.Id)
            {
                debugSb.Append($" {item:X2}");
            }
            Logger?.Debug(debugSb.ToString());

            #region 过滤
            // Ver, AppModel and SwVer are checked only when set. AppModel and SwVer are read from
            // the pack's basic info.
            if (comparision.Ver != null)
            {
                if (comparision.Ver != pack.Ver) { Logger?.Error($"ver {pack.Ver} in pack != {comparision.Ver} in comparision"); return false; }
            }
            if (comparision.AppModel != null)
            {
                if (comparision.AppModel != pack.DevBscInfo.Model) { Logger?.Error($"model {pack.DevBscInfo.Model} in pack != {comparision.AppModel} in comparision"); return false; }
            }
            if (comparision.SwVer != null)
            {
                if (comparision.SwVer != pack.DevBscInfo.SwVer) { Logger?.Error($"sw ver {pack.DevBscInfo.SwVer} in pack != {comparision.SwVer} in comparision"); return false; }
            }

            if (comparision.IdArr != null)
            {
                // Only the first IdArr.Length bytes of the pack id are compared, so a shorter
                // IdArr matches any id that begins with it. For example, {0xA1} matches an id A1
                // B2 C3.
                for (var i = 0; i < comparision.IdArr.Length; ++i)
                {
                    if (pack.DevBscInfo.Id[i] != comparision.IdArr[i]) { Logger?.Error($"id !="); return false; }
                }
            }

            #endregion

            Logger?.Debug($"filter match!!!");
            return true;
        }
    }
}
