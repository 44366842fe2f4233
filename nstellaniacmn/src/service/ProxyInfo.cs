using ns.tellania.cmn;
using ns.tellania.cmn.service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ns.tellania.cmn.service
{
    /// <summary>
    /// 代理服务信息。
    /// </summary>
    public class ProxyInfo
    {
        /// <summary>
        /// 代理地址
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// 驱动名称
        /// </summary>
        [JsonProperty("driver")]
        public string Driver { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// 参数
        /// </summary>
        [JsonProperty("params")]
        public Dictionary<string, string> Params { get; set; }

        public ProxyInfo()
        {
        }

        /// <summary>
        /// Equal when Address, Driver and Version match and both Params dictionaries hold the same
        /// keys and values, whatever their order.
        /// </summary>
        public override bool Equals(object obj)
        {
            var pi = obj as ProxyInfo;
            if (this == pi)
                return true;

            if (pi == null)
                return false;

            if (this.Address != pi.Address ||
                this.Driver != pi.Driver ||
                this.Version != pi.Version)
                return false;

            // A null dictionary equals only another null one, never an empty dictionary.
            if (this.Params == null)
            {
                if (pi.Params == null)
                    return true;
                else
                    return false;
            }
            else
            {
                if (pi.Params == null)
                    return false;
            }

            if (this.Params.Count != pi.Params.Count)
                return false;


            foreach (var item in this.Params)
            {
                if (!pi.Params.ContainsKey(item.Key))
                    return false;

                if (item.Value != pi.Params[item.Key])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Only Address is required; Driver, Version and Params may be missing.
        /// </summary>
        public static bool IsLegal(ProxyInfo proxy)
        {
            if (proxy == null)
                return false;
            if (string.IsNullOrEmpty(proxy.Address))
                return false;

            return true;
        }

        /// <summary>
        /// Hashes only Address, Driver and Version, so objects that differ only in Params share a
        /// hash, which Equals allows.
        /// </summary>
        public override int GetHashCode()
        {
            string str = this.Address + this.Driver + this.Version;
            // Concatenating nulls gives an empty string, so this line never changes str.
            str = str ?? string.Empty;
            return str.GetHashCode();
        }
    }
}
