using ns.tellania.cmn;
using ns.tellania.cmn.service;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ns.tellania.cmn
{
    /// <summary>
    /// 依赖服务
    /// </summary>
    public class DepSvc
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 首选节点类型
        /// </summary>
        [JsonProperty("preferredType")]
        public string PreferredType { get; set; }

        /// <summary>
        /// 服务调用时需要填充的参数
        /// </summary>
        [JsonProperty("params")]
        public Dictionary<string, string> Params { get; set; }

        /// <summary>
        /// Parameterless constructor for JSON deserialization.
        /// </summary>
        public DepSvc()
        {

        }

        /// <summary>
        /// Stores the parameter dictionary as passed, so later changes to it show through this
        /// object.
        /// </summary>
        public DepSvc(string name, string ptype, Dictionary<string, string> pas)
        {
            Name = name;
            PreferredType = ptype;
            Params = pas;
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// 获取哈希
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes Name plus PreferredType only, matching Equals; Params never take part. With a
            // null Name and null type the hash is that of an empty string.
            return (Name + (string.IsNullOrEmpty(PreferredType) ? string.Empty : PreferredType)).GetHashCode();
        }

        /// <summary>
        /// 判断对象是否合法
        /// </summary>
        /// <param name="svc"></param>
        /// <returns></returns>
        public static bool IsLegal(DepSvc svc)
        {
            if (svc != null)
            {
                if (!string.IsNullOrEmpty(svc.Name))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Two dependencies are equal when Name and PreferredType match, even if their Params
        /// differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            DepSvc svc = obj as DepSvc;
            if (svc == null)
                return false;

            if (this.Name != svc.Name ||
                this.PreferredType != svc.PreferredType)
                return false;

            return true;
        }
    }
}
