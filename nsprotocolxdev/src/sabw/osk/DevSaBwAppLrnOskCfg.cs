/*
 * A packed four-byte config of single bytes: two timeouts named in seconds, an EnableApp byte, and
 * a RetryNtfCount.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.osk
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwAppLrnOskCfg
    {
        public byte BusyTimeoutSec;             
        public byte ResTimeoutSec;              
        public byte EnableApp;                  
        public byte RetryNtfCount;              
    }
}
