/*
 * Holds the device-data limits read from one JSON file: the default query record limit, the cap on
 * generated device GIDs, per-user device limits and device-sharing rules, each mapped from the
 * camelCase key named in its attribute. LoadFromJsonFile is the only builder shown, and it returns
 * whatever the file deserializes to, with no checks on the values.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;
using System.IO;

namespace ns.tellania.xdevdata
{
    /// <summary>
    /// 设备数据配置
    /// </summary>
    public class XDevDataConfig
    {
        /// <summary>
        /// 查询记录默认限制
        /// </summary>
        [JsonProperty("recQueryLimit")]
        public int RecQueryLimit { get; set; }

        /// <summary>
        /// 生成设备GID 最大数量
        /// </summary>
        [JsonProperty("requestGIdMaxNum")]
        public int RequestGIdMaxNum { get; set; }

        /// <summary>
        /// 用户设备关系配置
        /// </summary>
        [JsonProperty("userDev")]
        public UserDevDataConfig UserDev { get; set; } = null;

        /// <summary>
        /// 设备共享
        /// </summary>
        [JsonProperty("devShare")]
        public DevShareDataConfig DevShare { get; set; } = null;

        /// <summary>
        /// 从JSON文件中快速加载
        /// </summary>
        /// <param name="file">文件路径</param>
        /// <returns></returns>
        public static XDevDataConfig LoadFromJsonFile(string file)
        {
            // A null path falls back to a relative default, resolved against the process's current
            // directory, not the assembly location.
            file = file ?? "./ns.tellania.xdevdata.config/xdev.data.config.json";
            // StreamReader throws if the file is missing; the using block closes the file even
            // when deserialization throws.
            using (var stream = new StreamReader(file))
            {
                var jsonReader = new JsonTextReader(stream);
                var jsonSerializer = new JsonSerializer();
                // Keys absent from the JSON leave the ints at 0 and UserDev and DevShare null, so
                // callers reading nested limits must handle null.
                return jsonSerializer.Deserialize<XDevDataConfig>(jsonReader);
            }
        }
    }

    /// <summary>
    /// 用户设备数据配置
    /// </summary>
    public class UserDevDataConfig
    {

        /// <summary>
        /// 单用户最大设备数量
        /// </summary>
        [JsonProperty("userMaxUserDevNum")]
        public int UserMaxUserDevNum { get; set; }


    }

    /// <summary>
    /// 设备共享数据配置
    /// </summary>
    public class DevShareDataConfig
    {

        /// <summary>
        /// 单个设备最大设备共享数量
        /// </summary>
        [JsonProperty("devMaxShareNum")]
        public int DevMaxShareNum { get; set; }

        /// <summary>
        /// 单个用户最大可共享设备的数量
        /// </summary>
        [JsonProperty("userMaxSharedDevNum")]
        public int UserMaxSharedDevNum { get; set; }


        /// <summary>
        /// 主人是否可以添加共享
        /// </summary>
        [JsonProperty("canOwnerAddDevShare")]
        public byte CanOwnerAddDevShare { get; set; }

        /// <summary>
        /// 副手（被共享着是否可以再加共享）
        /// </summary>
        [JsonProperty("canAssAddDevShare")]
        public byte CanAssAddDevShare { get; set; }

    }
}
