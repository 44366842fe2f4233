namespace ns.tellania.cmn.error
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// 错误信息结构
    /// </summary>
    public class ErrorDesc : GarsatorItem
    {
        /// <summary>
        /// 错误编号
        /// </summary>
        [JsonProperty("no")]
        public int No { get; set; }

        /// <summary>
        /// 错误描述集合[{"en":"str"},{"zh-cn":"描述"}]
        /// </summary>
        [JsonProperty("descCol")]
        public Dictionary<string, string> DescCol { get; set; }

        public ErrorDesc() : base()
        {
        }

        public ErrorDesc(int no) : base()
        {
            this.No = no;
        }

        public ErrorDesc(int no, Dictionary<string, string> descCol)
        {
            this.No = no;
            this.DescCol = descCol;
        }

        /// <summary>
        /// The language key must match a key in DescCol exactly, for example "zh-cn". A null
        /// DescCol, an empty lang or an unknown key gives an empty string.
        /// </summary>
        public string GetDesc(string lang)
        {
            if (this.DescCol == null || string.IsNullOrEmpty(lang))
            {
                return string.Empty;
            }

            return this.DescCol.ContainsKey(lang) ? this.DescCol[lang] : string.Empty;
        }
    }
}
