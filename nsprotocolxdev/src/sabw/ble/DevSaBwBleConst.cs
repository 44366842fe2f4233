namespace ns.protocol.xdev.sabw.ble
{
    /// <summary>
    /// Head of the manufacturer advert data: the manufacturer id, then a pack flag telling which
    /// pack follows; both little-endian.
    /// </summary>
    public class DevSaBwBleConst
    {
        public const int ManufactureIdLen = 2;
        public const int BindPackFlagLen = 2;

        public const ushort ManafactureId = 0xFFFF;

        public const ushort BindPackFlag = 0x0001;
        public const ushort ConnectPackFlag = 0x0002;
        public const ushort ConnFidPackFlg = 0x0003;
    }
}
