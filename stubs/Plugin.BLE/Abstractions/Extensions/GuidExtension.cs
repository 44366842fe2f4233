// Stand-in for Plugin.BLE's Extensions namespace: 16-bit UUIDs on the Bluetooth base UUID.
using System;

namespace Plugin.BLE.Abstractions.Extensions
{
    public static class GuidExtension
    {
        public static Guid UuidFromPartial(this int partial)
        {
            return Guid.Parse(string.Format("0000{0:X4}-0000-1000-8000-00805F9B34FB", partial & 0xFFFF));
        }
    }
}
