using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.ble
{
    /// <summary>
    /// Same shape as DevSaBwConnAdvPack, sent with BindPackFlag by a device waiting to be bound.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwBindAdvPack
    {
        public ushort ManualfactureId;
        public ushort PackFlag;
        public byte Ver;
        public DevBasicInfo DevBscInfo;
    }
}
