/*
 * Accepts a list of advertisement records when any one is a complete 128-bit UUID record that
 * decodes as a DevSaBwBindConnAdvPack. The decoded pack must also agree with every non-null field
 * of the comparison. Any exception during the scan is logged and counts as no match. A match is
 * logged at debug level.
 */
using ns.lib.common;
using ns.protocol.xdev.sabw.ble;
using Plugin.BLE.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using garsator.xdev.bt.Encrypt;
using garsator.xdev.bt.Filter.Comparison.AdvRec;

namespace garsator.xdev.bt.Filter.Basic.AdvRec
{
    public class XDevBleAdvRecBindConnFilter : IXDevBtLeFilter_T<IList<AdvertisementRecord>>
    {
        protected IMyLog Logger;
        protected XDevAdvRecBindConnComparasion Comparasion;

        public XDevBleAdvRecBindConnFilter(IMyLog logger, XDevAdvRecBindConnComparasion comparasion)
        {
            Logger = logger;
            Comparasion = comparasion;
        }

        public bool IsMatch(IList<AdvertisementRecord> advRecs)
        {
            // Any exception from decoding or comparing is caught, and the records not yet checked
            // are never looked at.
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
            if (AdvertisementRecordType.UuidsComplete128Bit != rec.Type) { return false; }
            // The payload must be exactly the marshalled size of the pack, so BytesToStruct is
            // given a buffer of exactly that size.
            if (rec.Data.Length != Marshal.SizeOf(typeof(DevSaBwBindConnAdvPack))) { return false; }


            var pack = (DevSaBwBindConnAdvPack)Convertor.BytesToStruct(rec.Data, typeof(DevSaBwBindConnAdvPack));
            // Null comparison fields are skipped. Ver, PackFlag, Model and SwVer are compared as
            // nullable values, so a set field must equal the pack's value.
            if (Comparasion.Ver != null)
            {
                if (Comparasion.Ver != pack.Ver)
                {
                    return false;
                }
            }
            if (Comparasion.PackFlag != null)
            {
                if (Comparasion.PackFlag != pack.PackFlag)
                {
                    return false;
                }
            }
            if (Comparasion.Model != null)
            {
                if (Comparasion.Model != pack.Model)
                {
                    return false;
                }
            }
            if (Comparasion.SwVer != null)
            {
                if (Comparasion.SwVer != pack.SwVer)
                {
                    return false;
                }
            }
            if (Comparasion.IdArr != null)
            {
                // SequenceEqual also needs equal lengths, so the expected id must be as long as
                // the pack's IdArr.
                if (!Comparasion.IdArr.SequenceEqual(pack.IdArr))
                {
                    return false;
                }
            }
            Logger.Debug("math " + GetType().Name);
            return true;
        }
    }
}
