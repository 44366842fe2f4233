/*
 * Carries the data for adding one device: producer GID, name, batch, customer code, source,
 * product and device model, software version, limit lists and an extension. IsLegal checks only
 * the producer GID, the source string, the device model and the extension, returning false at the
 * first failure. The other fields are passed through unchecked, so null names, batches or limit
 * lists are accepted.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.dev;
using Newtonsoft.Json;
using ns.garsator.global.def;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.req.dev
{
    /// <summary>
    /// 添加设备请求
    /// </summary>
    public class AddXDevReq : GarsatorItem
    {
        /// <summary>
        /// 生产者GID
        /// </summary>
        [JsonProperty("oGId")]
        public string OGId { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 生产批次
        /// </summary>
        [JsonProperty("batchNo")]
        public string BatchNo { get; set; }

        /// <summary>
        /// 客户代码
        /// </summary>
        [JsonProperty("customerCode")]
        public string CustomerCode { get; set; }

        /// <summary>
        /// 来源
        /// </summary>
        [JsonProperty("from")]
        public string From { get; set; }

        /// <summary>
        /// 产品型号
        /// </summary>
        [JsonProperty("prdModel")]
        public string PrdModel { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        [JsonProperty("model")]
        public ushort Model { get; set; }

        /// <summary>
        /// 软件版本
        /// </summary>
        [JsonProperty("swVer")]
        public byte SwVer { get; set; }

        /// <summary>
        /// 限制设备的能力项
        /// </summary>
        [JsonProperty("limit")]
        public List<XDevLimitItem> Limit { get; set; }

        /// <summary>
        /// 消费限制设备的能力项
        /// </summary>
        [JsonProperty("limitConsume")]
        public List<XDevLimitConsumeItem> LimitConsume { get; set; }

        /// <summary>
        /// 扩展
        /// </summary>
        [JsonProperty("ext")]
        public XDevExt Ext { get; set; }



        /// <summary>
        /// 添加设备请求的合法性检查
        /// </summary>
        /// <param name="req">请求</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(AddXDevReq req)
        {
            // A null request fails before any property is read.
            if (req is null) return false;

            // The producer GID is optional: null or empty skips the check, while any other value
            // must be a legal GID.
            if (!string.IsNullOrEmpty(req.OGId))
            {
                if (!GarsatorItem.IsLegalGuid(req.OGId))
                    return false;
            }

            // 来源
            if (!XDevDataFromVerify.IsLegal(req.From))
                return false;

            // 型号
            if (!XDevAppModelDef.IsDevAppModelExists(req.Model))
                return false;

            // 扩展
            if (!XDevExt.IsLegal(req.Ext))
                return false;

            // Reached only when the source matches a configured rule, the model exists and
            // XDevExt.IsLegal accepts the extension.
            return true;

        }

    }
}
