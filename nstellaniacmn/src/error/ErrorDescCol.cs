namespace ns.tellania.cmn.error
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// 错误描述集
    /// </summary>
    public class ErrorDescCol
    {
        /// <summary>
        /// Col
        /// </summary>
        [JsonProperty("col")]
        protected Dictionary<int, ErrorDesc> Col { get; set; }

        /// <summary>
        /// Col is never null after construction, so lookups do not need a null check.
        /// </summary>
        public ErrorDescCol()
        {
            this.Col = new Dictionary<int, ErrorDesc>();
        }

        public ErrorDescCol(Dictionary<int, ErrorDesc> col)
        {
            this.Col = (col == null ? new Dictionary<int, ErrorDesc>() : col);
        }

        /// <summary>
        /// Exceptions for a missing file or bad JSON reach the caller. A file holding only null
        /// gives an empty collection.
        /// </summary>
        public static ErrorDescCol LoadFromJsonFile(string file)
        {
            using (StreamReader sr = new StreamReader(file))
            {
                JsonTextReader reader = new JsonTextReader(sr);
                JsonSerializer serializer = new JsonSerializer();

                var dic = serializer.Deserialize<Dictionary<int, ErrorDesc>>(reader);
                return new ErrorDescCol(dic);
            }
        }

        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public ErrorDesc GetErrorDesc(int no)
        {
            // Returns null for an unknown number.
            return this.Col.ContainsKey(no) ? this.Col[no] : null;
        }

        /// <summary>
        /// 获取指定编号、语言的描述
        /// </summary>
        /// <param name="no"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public string GetDesc(int no, string lang)
        {
            if (!this.Col.ContainsKey(no))
                return null;

            return this.Col[no].GetDesc(lang);
        }

        /// <summary>
        /// Dictionary.Add throws on a number that is already present, and entries before it stay
        /// added. A null dic throws.
        /// </summary>
        public void BatchAdd(Dictionary<int, ErrorDesc> dic)
        {
            foreach (var item in dic)
            {
                this.Col.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Numbers not present are ignored.
        /// </summary>
        public void BatchDel(List<int> noList)
        {
            foreach (var item in noList)
            {
                if (this.Col.ContainsKey(item))
                    this.Col.Remove(item);
            }
        }

        public void Clear()
        {
            this.Col.Clear();
        }
    }
}
