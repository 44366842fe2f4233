using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.nfc
{
    /// <summary>
    /// OffToWorkState is the state the NFC tag switches to: 1 or 2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwNfcCfg
    {
        public byte Flg;
        public byte OffToWorkState;
        public byte Rsv0;
        public byte Rsv1;
    }
}
