namespace ns.tellania.cmn.actionResult
{
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// 通用行为返回结果
    /// </summary>
    public class XActionResult : GarsatorItem
    {
        /// <summary>
        /// Result code: zero or positive means success, negative means failure.
        /// </summary>
        [JsonProperty("c")]
        public int C { get; set; }

        /// <summary>
        /// Detail text; it holds a method name or exception text on the failure paths.
        /// </summary>
        [JsonProperty("d")]
        public string D { get; set; }

        public XActionResult() : base()
        {
            this.C = 0;
            this.D = string.Empty;
        }

        public XActionResult(int code) : base()
        {
            this.C = code;
            this.D = string.Empty;
        }

        public XActionResult(int code, string desc) : base()
        {
            this.C = code;
            this.D = desc;
        }

        public bool IsSuccess()
        {
            return this.C >= 0;
        }


        /// <summary>
        /// Throws on malformed JSON and returns null for the text "null"; use TryParse to avoid
        /// exceptions.
        /// </summary>
        public static XActionResult Parse(string rslt)
        {
            return JsonConvert.DeserializeObject<XActionResult>(rslt);
        }

        /// <summary>
        /// False for null or empty input, malformed JSON, or JSON that deserializes to null.
        /// </summary>
        public static bool TryParse(string rslt, out XActionResult actRslt)
        {
            actRslt = null;

            if (string.IsNullOrEmpty(rslt))
                return false;

            try
            {
                actRslt = JsonConvert.DeserializeObject<XActionResult>(rslt);
            }
            catch (Exception)
            {
                return false;
            }

            return (actRslt != null);
        }
    }
}
