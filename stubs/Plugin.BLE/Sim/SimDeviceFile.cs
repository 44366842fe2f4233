// Reads the simulated devices (stand-in for the devices around the phone) from a JSON file: a list
// of SimDeviceInfo. No file gives no devices.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Plugin.BLE.Sim
{
    public static class SimDeviceFile
    {
        public static IList<SimDeviceInfo> Load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new List<SimDeviceInfo>();
            }
            return JsonConvert.DeserializeObject<List<SimDeviceInfo>>(File.ReadAllText(path))
                ?? new List<SimDeviceInfo>();
        }
    }
}
