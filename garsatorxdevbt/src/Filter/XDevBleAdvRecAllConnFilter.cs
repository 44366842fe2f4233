/*
 * Accepts advertisements from one device, given by its id, through any of three forms: a masked
 * connect pack, a beacon or a bind-connect pack. The id is masked by the encryption service. The
 * beacon form needs the full masked id. The bind-connect form needs its two halves combined by
 * XOR.
 */
using Plugin.BLE.Abstractions;
using System;
using System.Collections.Generic;
using garsator.xdev.bt.Encrypt;
using garsator.xdev.bt.Filter.Basic;
using garsator.xdev.bt.Filter.Basic.AdvRec;
using garsator.xdev.bt.Filter.Comparison.AdvRec;
using garsator.xdev.bt.Filter.Comparison.Name;
using ns.lib.common;
using ns.protocol.xdev.ble;
using ns.protocol.xdev.sabw.ble;
using Newtonsoft.Json;

namespace garsator.xdev.bt.Filter
{
    public class XDevBleAdvRecAllConnFilter : XDevBtLeComposeFilter_T<IList<AdvertisementRecord>>
    {
        /// <summary>
        /// The base is in any-mode, so one of the three filters matching is enough.
        /// </summary>
        public XDevBleAdvRecAllConnFilter(IMyLog logger, IBleConnectorEncrypt encryptSvc, byte[] devIdArr) : base(logger, null, false)
        {
            XDevBleAdvRecConnFilter connFlt = new XDevBleAdvRecConnFilter(logger, encryptSvc, new XDevAdvRecConnComparasion
            {
                ManualfactureId = DevSaBwBleConst.ManafactureId,
                PackFlag = DevSaBwBleConst.ConnectPackFlag,
                Ver = null,
                AppModel = null,
                SwVer = null,
                IdArr = devIdArr
            });
            this.Filters.Add(connFlt);

            // The connect filter above compares the clear id as a prefix. The beacon filter below
            // needs the masked id in full, with Major equal to the connect pack flag.
            var maskUuidArr = encryptSvc.MaskUuid(devIdArr);
            //beacon 广播
            var beaconFilter = new XDevBleAdvRecBeaconFilter(logger, new XDevAdvRecBeaconComparision(null, maskUuidArr, DevSaBwBleConst.ConnectPackFlag, null));
            this.Filters.Add(beaconFilter);

            // 连接前，验证第一个 DevSaBwBindConnAdvPack
            var idHalvesXorArr = new byte[maskUuidArr.Length / 2];
            // Byte i of the result is masked[i] ^ masked[halfLen + i], so 16 masked bytes give 8.
            // For example, 0x0F ^ 0xF0 = 0xFF. An odd length leaves the last byte out.
            var halfLen = maskUuidArr.Length / 2;
            for (var i = 0; i < idHalvesXorArr.Length; i++)
            {
                idHalvesXorArr[i] = Convert.ToByte(maskUuidArr[i] ^ maskUuidArr[halfLen + i]);
            }

            // SequenceEqual in the bind-connect filter needs the pack id to have exactly this half
            // length.
            var bindConnComparasion = new XDevAdvRecBindConnComparasion(DevSaBwBleConst.ConnectPackFlag, idHalvesXorArr);
            var bindConnFilter = new XDevBleAdvRecBindConnFilter(logger, bindConnComparasion);
            this.Filters.Add(bindConnFilter);
        }

    }

}
