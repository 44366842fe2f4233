/*
 * Matches a list of BLE advertisement records when any one of them decodes as a DevIBeacon whose
 * set fields agree with the beacon comparison. IsMatch walks the records, and IsMatchBeaconRecord
 * rebuilds one record into a 27-byte buffer and converts it to the struct. The struct's
 * LeftDataLen must then be 21. Only a mismatch on a configured field is logged, as an error.
 */
using System.Collections.Generic;
using ns.lib.common;
using ns.protocol.xdev.ble;
using Plugin.BLE.Abstractions;
using System.Linq;
using garsator.xdev.bt.Filter.Comparison.AdvRec;
using Newtonsoft.Json;

namespace garsator.xdev.bt.Filter.Basic.AdvRec
{
    public class XDevBleAdvRecBeaconFilter : IXDevBtLeFilter_T<IList<AdvertisementRecord>>
    {
        protected IMyLog Logger;
        protected XDevAdvRecBeaconComparision BeaconComparision;

        public XDevBleAdvRecBeaconFilter(IMyLog logger, XDevAdvRecBeaconComparision beaconComparision)
        {
            Logger = logger;
            BeaconComparision = beaconComparision;
        }

        public bool IsMatch(IList<AdvertisementRecord> advRecs)
        {
            // Where is lazy, so Take(1).Any() stops calling IsMatchBeaconRecord after the first
            // matching record; an empty list gives false.
            return advRecs.Where(rec => IsMatchBeaconRecord(rec)).Take(1).Any();
        }
        protected bool IsMatchBeaconRecord(AdvertisementRecord rec)
        {
            if (AdvertisementRecordType.ManufacturerSpecificData != rec.Type) { return false; }
            // Only 25-byte payloads go on, so that with the two prefix bytes the buffer fills
            // exactly 27 bytes.
            if (25 != rec.Data.Length) { return false; }

            var beaconBytes = new byte[27];
            // A leading byte of 27 and the record type byte go before the payload, because the
            // struct layout starts with these two bytes.
            beaconBytes[0] = 27;
            beaconBytes[1] = (byte)AdvertisementRecordType.ManufacturerSpecificData;
            System.Array.Copy(rec.Data, 0, beaconBytes, 2, 25);

            var beacon = (DevIBeacon)Convertor.BytesToStruct(beaconBytes, typeof(DevIBeacon));
            if (21 != beacon.LeftDataLen) { return false; }
            // Each null comparison field skips its check, so a comparison with all fields null
            // accepts any well-formed beacon.
            if (BeaconComparision.CompanyId != null)
            {
                if (BeaconComparision.CompanyId != beacon.CompanyId)
                {
                    Logger.Error($"dev beacon adv companyId {beacon.CompanyId}!={BeaconComparision.CompanyId}"); return false;
                }
            }
            if (BeaconComparision.Major != null)
            {
                if (BeaconComparision.Major != beacon.Major)
                {
                    Logger.Error($"dev beacon adv major {beacon.Major}!={BeaconComparision.Major}"); return false;
                }
            }
            if (BeaconComparision.Minor != null)
            {
                if (BeaconComparision.Minor != beacon.Minor)
                {
                    Logger.Error($"dev beacon adv major {beacon.Minor}!={BeaconComparision.Minor}"); return false;
                }
            }
            if (BeaconComparision.IdArr != null)
            {
                // SequenceEqual needs the same length as well as the same bytes, so a shorter
                // IdArr never matches.
                if (!BeaconComparision.IdArr.SequenceEqual(beacon.IdArr))
                {
                    Logger.Error($"dev beacon adv id not match"); return false;
                }
            }

            return true;
        }
    }
}
