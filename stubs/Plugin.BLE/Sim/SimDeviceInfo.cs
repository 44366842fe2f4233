// One simulated device as read from the ELSALIN_BLE_DEVICES JSON file (stand-in for a real device).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Plugin.BLE.Sim
{
    public class SimDeviceInfo
    {
        // device GUID; empty = not bound yet (advertises the bind pack)
        [JsonProperty("gid")] public string GId { get; set; }
        // token, hex (8 bytes)
        [JsonProperty("token")] public string Token { get; set; }
        [JsonProperty("model")] public ushort Model { get; set; }
        [JsonProperty("swVer")] public byte SwVer { get; set; }
        // GAP name; the B2100 family (model >= 6) is named "GY1<summary of gid>" once bound
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("rssi")] public int Rssi { get; set; } = -60;
        // masking key table, hex, and its number of rows
        [JsonProperty("keyTable")] public string KeyTable { get; set; }
        [JsonProperty("keyRows")] public byte KeyRows { get; set; } = 8;
        // advert forms when bound: "conn" (masked manufacturer data), "beacon", "uuid128", "fid"
        [JsonProperty("adv")] public List<string> Adv { get; set; }
        // flash id, hex (16 bytes)
        [JsonProperty("flashId")] public string FlashId { get; set; }
        // owner info reported by GetOwnerInfo
        [JsonProperty("manufactureId")] public uint ManufactureId { get; set; } = 1;
        [JsonProperty("customerId")] public uint CustomerId { get; set; } = 1;
        [JsonProperty("inRange")] public bool InRange { get; set; } = true;
    }
}
