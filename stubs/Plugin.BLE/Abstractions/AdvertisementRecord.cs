// Stand-in for Plugin.BLE's AdvertisementRecord: one AD structure of an advertisement.
namespace Plugin.BLE.Abstractions
{
    public class AdvertisementRecord
    {
        public AdvertisementRecordType Type { get; private set; }
        public byte[] Data { get; private set; }

        public AdvertisementRecord(AdvertisementRecordType type, byte[] data)
        {
            Type = type;
            Data = data;
        }
    }
}
