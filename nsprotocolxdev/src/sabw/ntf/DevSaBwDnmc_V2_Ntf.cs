/*
 * The notification form: a DevHead, then DnmcV2 directly, with no Seq or Rslt before it.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.ntf
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwDnmc_V2_Ntf
    {
        public DevHead MsgHead;
        public dnmc.DevSaBwDnmc_V2 DnmcV2;
    }
}
