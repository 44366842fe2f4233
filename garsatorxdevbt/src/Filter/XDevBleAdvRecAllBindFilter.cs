/*
 * Accepts advertisement records when either the masked bind pack or the plain bind-connect pack
 * with the bind flag is found.
 */
using Newtonsoft.Json;
using Plugin.BLE.Abstractions;
using System.Collections.Generic;
using garsator.xdev.bt.Encrypt;
using garsator.xdev.bt.Filter.Basic;
using garsator.xdev.bt.Filter.Basic.AdvRec;
using garsator.xdev.bt.Filter.Comparison.AdvRec;
using garsator.xdev.bt.Filter.Comparison.Name;
using ns.lib.common;
using ns.protocol.xdev.ble;
using ns.protocol.xdev.sabw.ble;

namespace garsator.xdev.bt.Filter
{
    public class XDevBleAdvRecAllBindFilter : XDevBtLeComposeFilter_T<IList<AdvertisementRecord>>
    {
        /// <summary>
        /// The base constructor is given a null list and any-mode, so it creates the empty list
        /// that the two filters are added to.
        /// </summary>
        public XDevBleAdvRecAllBindFilter(IMyLog logger, IBleConnectorEncrypt encryptSvc) : base(logger, null, false)
        {
            XDevBleAdvRecBindFilter bindFlt = new XDevBleAdvRecBindFilter(logger, encryptSvc);
            this.Filters.Add(bindFlt);

            // Only the pack flag is compared here. Any version, model, software version or id is
            // accepted.
            XDevBleAdvRecBindConnFilter bindConnFlt = new XDevBleAdvRecBindConnFilter(logger, new XDevAdvRecBindConnComparasion(DevSaBwBleConst.BindPackFlag));
            this.Filters.Add(bindConnFlt);
        }
    }
}
