using System.Runtime.InteropServices;
using ns.protocol.xdev.sabw.sens;

namespace ns.protocol.xdev.sabw.dnmc
{
    /// <summary>
    /// WorkState is a DevSaBwWorkState; SensLockState the step of the sensing lock.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwDnmc_V2
    {
        public byte WorkState;
        public DevSaBwSensLockStep SensLockState;
    }
}
