/*
 * JSON model of one Aliyun SMS send: the sign name and template used, plus the code, message and
 * ids returned, all mapped to lower-camel JSON keys.
 */
using Newtonsoft.Json;

namespace ns.tellania.thirdsms.aliyun
{
    public class AliyunSendSmsDetail
    {
        [JsonProperty("signName")]
        public string SignName { get; set; }

        [JsonProperty("templateCode")]
        public string TemplateCode { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("bizId")]
        public string BizId { get; set; }

        [JsonProperty("requestId")]
        public string RequestId { get; set; }
    }
}
