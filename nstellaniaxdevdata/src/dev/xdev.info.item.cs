/*
 * Describes a registered device and decides whether a device record may be accepted. IsLegal
 * checks the two ids, the From value, the model and the token in turn, and rejects at the first
 * failure. The token check goes through IsTokenLegal, which ties the allowed token length to the
 * model. Name, batch, customer code, state, limits and timestamps are carried but not checked.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.devshare;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using ns.garsator.global.def;
using ns.tellania.xdevdata.dev.control;

namespace ns.tellania.xdevdata.dev
{
    public class XDev
    { 
        [JsonProperty("gId")]
        public string GId { get; set; }

        [JsonProperty("oGId")]
        public string OGId { get; set; }

        [JsonProperty("batchNo")]
        public string BatchNo { get; set; }

        [JsonProperty("customerCode")]
        public string CustomerCode { get; set; }

        [JsonProperty("prdModel")]
        public string PrdModel { get; set; }

        [JsonProperty("model")]
        public ushort Model { get; set; }

        [JsonProperty("swVer")]
        public byte SwVer { get; set; }

        [JsonProperty("from")]
        public string From { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("state")]
        public byte State { get; set; }

        [JsonProperty("limit")]
        public IList<XDevLimitItem> Limit { get; set; }

        [JsonProperty("limitConsume")]
        public IList<XDevLimitConsumeItem> LimitConsume { get; set; }

        [JsonProperty("ext")]
        public XDevExt Ext { get; set; }

        [JsonProperty("addTime")]
        public long AddTime { get; set; }

        [JsonProperty("lastModify")]
        public long LastModify { get; set; }

        /// <summary>
        /// A model must pass both XDevAppModelDef.IsDevAppModelExists and the list in IsTokenLegal;
        /// a model known to the first but absent from the second is still rejected.
        /// </summary>
        public static bool IsLegal(XDev dev)
        {
            if (dev == null)
            {
                return false;
            }
            if (!GarsatorItem.IsLegalGuid(dev.GId) || !GarsatorItem.IsLegalGuid(dev.OGId))
            {
                return false;
            }
            if (!XDevDataFromVerify.IsLegal(dev.From))
            {
                return false;
            }
            if (!XDevAppModelDef.IsDevAppModelExists(dev.Model))
            {
                return false;
            }
            // Ext must be present before its token can be read; a null Ext returns false rather
            // than throwing.
            if (dev.Ext == null)
            {
                return false;
            }
            if (!IsTokenLegal(dev.Model, dev.Ext.TokenArr))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据model字段验证token是否合法
        /// </summary>
        public static bool IsTokenLegal(ushort model, List<byte> token)
        {
            // A null token is rejected; an Ext built through its constructor would already have
            // replaced null with an empty list.
            if(token == null)
            {
                return false;
            }
            // Exactly eight models accept a token, all under the same length rule.
            if(
                XDevAppModelDef.S1100 == model || // 烟感
                XDevAppModelDef.B1100 == model || // 门磁
                XDevAppModelDef.B2100 == model || // 智能终端
                XDevAppModelDef.B2110 == model || // 设防器（发射器）
                XDevAppModelDef.B2220 == model || // 布防器（RF）
                XDevAppModelDef.B3100 == model || // 电池管理器
                XDevAppModelDef.B3200 == model // 布撤防器（RF）
                || XDevAppModelDef.S3661 == model) // 门磁v3
            {
                // For example, a B1100 with 8 token bytes passes, while 7 or 9 bytes fall through
                // to false.
                if(8 == token.Count)
                {
                    return true;
                }
            }
            // Any model outside the list returns false whatever the token holds.
            return false;
        }
    }
}
