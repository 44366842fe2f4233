using ns.tellania.cmn;
using ns.tellania.cmn.service;
using Newtonsoft.Json;
using System;


namespace ns.tellania.cmn.service
{
    /// <summary>
    /// 服务终端
    /// </summary>
    public class SvcEndpoint : GarsatorItem
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 终端地址
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// 终端类型
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// 代理信息
        /// </summary>
        [JsonProperty("proxy")]
        public ProxyInfo Proxy { get; set; }

        /// <summary>
        /// Parameterless constructor for JSON deserialization.
        /// </summary>
        public SvcEndpoint()
        {

        }

        public SvcEndpoint(string name, string addr, string type, ProxyInfo pxy)
        {
            this.Name = name;
            this.Address = addr;
            this.Type = type;
            this.Proxy = pxy;
        }

        /// <summary>
        /// Equal when Name, Address and Type match and both proxies are null or equal under
        /// ProxyInfo.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var svcep = obj as SvcEndpoint;
            if (this == svcep)
                return true;

            if (svcep != null &&
                this.Name == svcep.Name &&
                this.Address == svcep.Address &&
                this.Type == svcep.Type)
            {
                if (this.Proxy == null)
                {
                    if (svcep.Proxy == null)
                        return true;
                }
                else
                {
                    return this.Proxy.Equals(svcep.Proxy);
                }
            }

            return false;
        }

        /// <summary>
        /// 获取哈希
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Proxy.ToString() is the default type name, since ProxyInfo does not override it, so
            // only whether Proxy is null changes the hash.
            string str = this.Name + this.Address + this.Type + (this.Proxy == null ? "" : this.Proxy.ToString());
            return str.GetHashCode();
        }

        /// <summary>
        /// 判断依赖服务是否合法
        /// </summary>
        /// <param name="ep"></param>
        /// <returns></returns>
        public static bool IsLegal(SvcEndpoint ep)
        {
            if (ep == null)
                return false;
            if (string.IsNullOrEmpty(ep.Name) ||
                string.IsNullOrEmpty(ep.Address) ||
                string.IsNullOrEmpty(ep.Type))
                return false;

            if (!ProxyInfo.IsLegal(ep.Proxy))
                return false;

            return true;
        }

    }
}
