using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.ble
{
    /// <summary>
    /// 27 bytes. The first 4 go plain; the rest is masked in the advert.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwConnAdvPack
    {
        public ushort ManualfactureId;
        public ushort PackFlag;
        public byte Ver;
        public DevBasicInfo DevBscInfo;
    }
}
