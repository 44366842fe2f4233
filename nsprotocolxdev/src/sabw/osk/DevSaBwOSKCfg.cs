using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.osk
{    
    /// <summary>
    /// 6 bytes. OffRsv4bhSndCnt4bl: high nibble reserved, low nibble the send count.
    /// DisarmEfctSec 0xFFEE means forever.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwOSKCfg
    {
        public byte OffToWorkState;
        public byte OffRsv4bhSndCnt4bl;
        public ushort DisarmEfctSec;
        public byte Rsv0;
        public byte Rsv1;

        /// <summary>
        /// Off goes to state 1, send count 3, disarm effect 0 s.
        /// </summary>
        public static DevSaBwOSKCfg GetDefault()
        {
            DevSaBwOSKCfg cfg;
            cfg.OffToWorkState = 1;
            cfg.OffRsv4bhSndCnt4bl = 3;
            cfg.DisarmEfctSec = 0;
            cfg.Rsv0 = 0;
            cfg.Rsv1 = 0;
            return cfg;
        }

        public static byte GetSndCnt(byte offRsv4bhSndCnt4bl)
        {
            return (byte)(offRsv4bhSndCnt4bl & 0x0F);
        }

        public static byte SetSndCnt(byte offRsv4bhSndCnt4bl, byte sndCnt)
        {
            return (byte)((offRsv4bhSndCnt4bl & 0xF0) | (sndCnt & 0x0F));
        }
    }
}
