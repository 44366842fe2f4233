/*
 * Holds the name rules that XDevBtNameFilter applies: prefix, suffix, length bounds and allowed
 * device states.
 */
using Plugin.BLE.Abstractions;
using System;
using System.Collections.Generic;

namespace garsator.xdev.bt.Filter.Comparison.Name
{
    public class XDevBleNameComparision
    {
        public string StartWith;
        /// <summary>
        /// True means ordinal, case-sensitive comparison, and false ignores case. EndCaseSens
        /// follows the same rule.
        /// </summary>
        public bool StartCaseSens;
        public string EndWith;
        public bool EndCaseSens;
        /// <summary>
        /// MinLength and MaxLength are inclusive bounds on the name length.
        /// </summary>
        public int MinLength;
        public int MaxLength;
        /// <summary>
        /// Null accepts any state.
        /// </summary>
        public IList<DeviceState> States;
        

        public XDevBleNameComparision(string startWith, bool startCaseSens, string endWith, bool endCaseSens, int minLength, int maxLength, IList<DeviceState> states)
        {
            StartWith = startWith;
            StartCaseSens = startCaseSens;
            EndWith = endWith;
            EndCaseSens = endCaseSens;
            MinLength = minLength;
            MaxLength = maxLength;
            States = states;
        }

    }
}
