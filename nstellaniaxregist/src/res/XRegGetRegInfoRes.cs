/*
 * A registration-info response that extends GarsatorItem with a sequence number, a byte array, a
 * string and a timestamp under short JSON names.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xregist.res
{
    public class XRegGetRegInfoRes : GarsatorItem
    {
        [JsonProperty("seq")]
        public int Seq { get; set; }
        [JsonProperty("tab")]
        public byte[]? Tab { get; set; }
        [JsonProperty("pk")]
        public string? PK { get; set; }
        [JsonProperty("tms")]
        public long Tms { get; set; }
        
        public XRegGetRegInfoRes()
            :base(){
        }
        /// <summary>
        /// This constructor sets Tab, PK and Tms but leaves Seq at its default of zero.
        /// </summary>
        public XRegGetRegInfoRes(byte[] tab, string pk, long tms)
            :base(){
            Tab = tab;
            PK = pk;
            Tms = tms;
        }
    }//end of class
}//end of namespace
