/*
 * Holds a device token byte list and the long stamp of its last change, serialized to JSON.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.dev;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.dev
{
    public class XDevExt
    { 
        [JsonProperty("lastTokenModify")]
        public long LastTokenModify { get; set; }

        [JsonProperty("tokenArr")]
        public List<byte> TokenArr { get; set; }


        public XDevExt()
        {}

        public XDevExt(long lastTokenModify
        , List<byte> token)
        {
            this.LastTokenModify = lastTokenModify;
            // A null token becomes an empty list, so TokenArr is never null after this
            // constructor.
            this.TokenArr        = token == null ? new List<byte>() : token;
        }

        /// <summary>
        /// Accepts any non-null token, an empty one included; per-model length rules live in
        /// XDev.IsTokenLegal.
        /// </summary>
        public static bool IsLegal(XDevExt ext)
        {
            if(ext == null)
            {
                return false;
            }
            if(ext.TokenArr == null)
            {
                return false;
            }
            return true;
        }
    }   
}
