/*
 * Reports battery voltage in millivolts from the latest V3 dynamic data, or 0 when none has
 * arrived.
 */
using System;

namespace garsator.app.elsalin.Data.Dev
{
    public class XDevB2200 : XDevB2100, Data.Dev.DevMod.IBatMod
    {
        public XDevB2200(ns.lib.common.IMyLog logger, ns.tellania.xdevdata.dev.XDev xd, bool shared = false) : base(logger, xd, shared)
        {
        }

        public UInt32 BatVoltageInMv
        {
            get 
            {
                if (DnmcV3.HasValue)
                {
                    // Scales tens of millivolts to millivolts, e.g. 1234 becomes 12340.
                    return Convert.ToUInt32(dnmcV3.Value.InputVolIn10Mv * 10);
                }
                return 0;
            }
        }
    }
}
