/*
 * Loads Aliyun SMS settings from a JSON file into a dictionary of named config items. Each item
 * holds access credentials, an endpoint, a sign name, a template code and the allowed CR codes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace ns.tellania.thirdsms.aliyun
{
    public class AliyunSmsConfigFile
    {
        [JsonProperty("configItems")]
        public Dictionary<string, AliyunSmsConfigItem> ConfigItems { get; set; }

        public static AliyunSmsConfigFile ReadFromJsonFile(string file)
        {
            // The using block disposes the reader, and with it the file handle, once
            // deserialization returns; a missing or unreadable file throws here.
            using (StreamReader reader = new StreamReader(file))
            {
                JsonTextReader jsonReader = new JsonTextReader(reader);
                return new JsonSerializer().Deserialize<AliyunSmsConfigFile>(jsonReader);
            }
        }
    }

    public class AliyunSmsConfigItem
    {
        [JsonProperty("accessKeyId")]
        public string AccessKeyId { get; set; }

        [JsonProperty("accessKeySecret")]
        public string AccessKeySecret { get; set; }

        [JsonProperty("endpoint")]
        public string Endpoint { get; set; }

        [JsonProperty("signName")]
        public string SignName { get; set; }

        [JsonProperty("templateCode")]
        public string TemplateCode { get; set; }

        [JsonProperty("allowCRCodes")]
        public List<string> AllowCRCodes { get; set; }

        /// <summary>
        /// Stored as a byte, not a bool.
        /// </summary>
        [JsonProperty("removeCRCode")]
        public byte RemoveCRCode { get; set; }
    }
}
