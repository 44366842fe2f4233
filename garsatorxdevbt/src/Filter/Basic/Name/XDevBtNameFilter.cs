/*
 * Filters a device by its advertised name and connection state, which arrive together in one
 * parameter object. The name comparison's length bounds, allowed states, prefix and suffix are
 * checked in that order. The first failing check returns false. Only a failed length check is
 * logged.
 */
using System;
using System.Linq;
using garsator.xdev.bt.Filter.Comparison.Name;
using ns.lib.common;
using Plugin.BLE.Abstractions;

namespace garsator.xdev.bt.Filter.Basic.Name
{
    /// <summary>
    /// Carries the name and the device state into XDevBtNameFilter.IsMatch as one value, because
    /// the filter interface takes a single argument.
    /// </summary>
    public class XDevBtNameFilterParam
    {
        public string Name { get; set; }
        public DeviceState State;

        public XDevBtNameFilterParam(string name,DeviceState state)
        {
            this.Name = name;
            this.State = state;
        }
    }


    public class XDevBtNameFilter : IXDevBtLeFilter_T<XDevBtNameFilterParam>
    {
        protected IMyLog Logger;
        protected XDevBleNameComparision Comparision;
        protected bool MatchAll;

        public XDevBtNameFilter(IMyLog logger, XDevBleNameComparision comparision)
        {
            Logger = logger;
            Comparision = comparision;
        }

        public bool IsMatch(XDevBtNameFilterParam fltParam)
        {
            if (fltParam == null) { return false; }

            // A null or empty name is rejected before the comparison is consulted, whatever
            // MinLength says.
            if (string.IsNullOrEmpty(fltParam.Name)) { return false; }
            // Both bounds are inclusive. With MinLength 3 and MaxLength 10, "AB" fails and a
            // 10-character name passes.
            if (fltParam.Name.Length > Comparision.MaxLength)
            {
                Logger?.Error($"name {fltParam.Name} length {fltParam.Name.Length}>{Comparision.MaxLength}");
                return false;
            }
            if (fltParam.Name.Length < Comparision.MinLength)
            {
                Logger?.Error($"name {fltParam.Name} length {fltParam.Name.Length}<{Comparision.MinLength}");
                return false;
            }

            // A null States list accepts any state. A non-null list must contain the device's
            // state.
            if (Comparision.States != null)
            {
                if (!Comparision.States.Where(s => s == fltParam.State).Take(1).Any())
                {
                    return false;
                }
            }

            if (Comparision.StartWith != null)
            {
                // When StartCaseSens is false the test is ordinal and ignores case, so "dev"
                // matches "DEV-01". EndWith follows the same rule with EndCaseSens.
                if (!fltParam.Name.StartsWith(Comparision.StartWith, Comparision.StartCaseSens ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            if (Comparision.EndWith != null)
            {
                if (!fltParam.Name.EndsWith(Comparision.EndWith, Comparision.EndCaseSens ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

      
    }

}
