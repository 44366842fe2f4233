// Stand-in for Plugin.BLE's AdvertisementRecordType (GAP AD type codes).
namespace Plugin.BLE.Abstractions
{
    public enum AdvertisementRecordType
    {
        UuidsComplete16Bit = 0x03,
        UuidsComplete128Bit = 0x07,
        CompleteLocalName = 0x09,
        ManufacturerSpecificData = 0xFF
    }
}
