/*
 * Describes a share of one device from a creator to an optional consumer over a time span, and
 * checks a record for consistency. IsLegal validates the ids and From first, then the span. It
 * then ties the consumer id and the consume time together: both must be set or both empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ns.tellania.cmn;

namespace ns.tellania.xdevdata.devshare 
{
    public class DevShare
    { 
        [JsonProperty("gId")]
        public string GId { get; set; }

        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        [JsonProperty("creatorGId")]
        public string CreatorGId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("from")]
        public string From { get; set; }

        [JsonProperty("start")]
        public long Start { get; set; }

        [JsonProperty("end")]
        public long End { get; set; }

        [JsonProperty("rights")]
        public List<string> Rights { get; set; }

        [JsonProperty("consumerGId")]
        public string ConsumerGId { get; set; }

        [JsonProperty("consumeTime")]
        public long ConsumeTime { get; set; }

        [JsonProperty("addTime")]
        public long AddTime { get; set; }

        [JsonProperty("lastModify")]
        public long LastModify { get; set; }

        /// <summary>
        /// Name, Comment and Rights are not checked.
        /// </summary>
        public static bool IsLegal(DevShare devShare)
        {
            if(devShare == null)
            {
                return false;
            }
            if(!GarsatorItem.IsLegalGuid(devShare.GId) || !GarsatorItem.IsLegalGuid(devShare.DevGId) || !GarsatorItem.IsLegalGuid(devShare.CreatorGId))
            {
                return false;
            }
            if(!XDevDataFromVerify.IsLegal(devShare.From))
            {
                return false;
            }
            // Start must be non-zero and strictly below End; Start 100 with End 100 fails.
            if(devShare.Start == 0 || !(devShare.Start < devShare.End))
            {
                return false;
            }
            // A null or empty ConsumerGId means nobody has taken the share yet.
            if(!string.IsNullOrEmpty(devShare.ConsumerGId))  // consumer exist
            {
                if(!GarsatorItem.IsLegalGuid(devShare.ConsumerGId))
                {
                    return false;
                }
                // The bounds are inclusive: with Start 100 and End 200, a ConsumeTime of 100 or
                // 200 passes and 201 fails.
                if(devShare.ConsumeTime == 0 || devShare.ConsumeTime < devShare.Start || devShare.ConsumeTime > devShare.End)
                {
                    return false;
                }
            }
            else if(devShare.ConsumeTime != 0)
            {
                // A record with no consumer but a recorded consume time is rejected.
                return false;
            }
            return true;
        }
    }
}
