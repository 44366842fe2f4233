/*
 * App-wide settings: when the private policy was first accepted (0 by default) and ConcernDevGId
 * ("" by default, not null).
 */
using System;

namespace garsator.app.elsalin.Data.Config
{
    public class SystemConfig
    {
        public SystemConfig()
        {
            FirstAcceptPrivatePolicyTms = 0;
            ConcernDevGId = "";
        }

        public long FirstAcceptPrivatePolicyTms { get; set; }
        public String ConcernDevGId { get; set; }
    }
}
