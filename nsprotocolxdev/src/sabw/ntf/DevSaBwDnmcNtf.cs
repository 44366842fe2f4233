using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.ntf
{
    /// <summary>
    /// No Seq or Rslt before Dnmc.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwDnmcNtf
    {
        public DevHead MsgHead;
        public dnmc.DevSaBwDnmc Dnmc;
    }
}
