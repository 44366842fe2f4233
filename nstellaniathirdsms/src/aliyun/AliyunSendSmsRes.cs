/*
 * JSON model of an Aliyun send-SMS response, mapped to PascalCase keys, with a check of whether
 * the response reports success.
 */
using Newtonsoft.Json;
using System;

namespace ns.tellania.thirdsms.aliyun
{
    public class AliyunSendSmsRes
    {
        [JsonProperty("Code")]
        public string Code { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("BizId")]
        public string BizId { get; set; }

        [JsonProperty("RequestId")]
        public string RequestId { get; set; }

        public bool IsSuccess()
        {
            // The match ignores case, so both OK and ok count as success.
            return Code.Equals("ok", StringComparison.OrdinalIgnoreCase);
        }
    }
}
