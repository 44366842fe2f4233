namespace ns.tellania.cmn.error
{
    using Newtonsoft.Json;

    /// <summary>
    /// 错误信息结构
    /// </summary>
    public class Error : GarsatorItem
    {
        /// <summary>
        /// 错误编号
        /// </summary>
        [JsonProperty("no")]
        public int No { get; set; }

        [JsonProperty("desc")]
        public string Desc { get; set; }

        public Error() : base()
        {
            this.No = 0;
        }

        public Error(int no) : base()
        {
            this.No = no;
        }

        /// <summary>
        /// Does not chain to base() explicitly, but the base constructor still runs, so XId is
        /// still empty.
        /// </summary>
        public Error(int no, string desc)
        {
            this.No = no;
            this.Desc = desc;
        }

        public void SetNo(int n)
        {
            this.No = n;
        }
        /// <summary>
        /// Zero and positive numbers mean success; only negative numbers are errors.
        /// </summary>
        public bool IsSuccess()
        {
            return this.No >= 0;
        }
    }
}
