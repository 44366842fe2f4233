/*
 * Carries a typed data item alongside the result code and description set through the base type,
 * and rebuilds such results from JSON text with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;

namespace ns.tellania.cmn.actionResult
{
    public class XActionResult<T> : XActionResult
    {
        /// <summary>
        /// the data item
        /// </summary>
        [JsonProperty("m")]
        public T M { get; set; }


        public XActionResult() { this.M = default(T); }

        public XActionResult(int code) { this.C = code; }

        public XActionResult(int code, string desc)
        {
            this.C = code;
            this.D = desc;
        }

        public XActionResult(int code, string desc, T t) :
            this(code, desc) { this.M = t; }

        public static new XActionResult<T> Parse(string rslt)
        {
            return JsonConvert.DeserializeObject<XActionResult<T>>(rslt);
        }
        /// <summary>
        /// Returns false for null or empty text, any deserialization exception, or text that yields
        /// null such as the JSON literal null; actRslt is null whenever false is returned.
        /// </summary>
        public static new bool TryParse(string rslt, out XActionResult<T> actRslt)
        {
            actRslt = null;
            if (string.IsNullOrEmpty(rslt))
                return false;
            try
            {
                actRslt = JsonConvert.DeserializeObject<XActionResult<T>>(rslt);
            }
            catch (Exception)
            {
                return false;
            }
            return actRslt != null;
        }
    }
}
