/*
 * Request to create a device share for a user, with the share details in AddDevShareInfo. The
 * request passes when the user id passes and the info passes its own check.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.req.devshare 
{
    public class AddDevShareReq : GarsatorItem
    { 
        [JsonProperty("userGId")]
        public string UserGId { get; set; }

        [JsonProperty("info")]
        public AddDevShareInfo Info { get; set; }

        public AddDevShareReq()
        {
        }

        public AddDevShareReq(string userGId, AddDevShareInfo info)
        {
            this.UserGId = userGId;
            this.Info = info;
        }

        public static bool IsLegal(AddDevShareReq req)
        {
            if (req is null)
            {
                return false;
            }
            if (!IsLegalGuid(req.UserGId))
            {
                return false;
            }
            if (AddDevShareInfo.IsLegal(req.Info) == false)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Carries the fields a DevShare gets at creation; the share, creator and consumer ids and the
    /// timestamps are absent.
    /// </summary>
    public class AddDevShareInfo
    {
        [JsonProperty("devGId")]
        public string DevGId { get; set; }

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

        /// <summary>
        /// Checks the device id, From and the span, in that order.
        /// </summary>
        public static bool IsLegal(AddDevShareInfo info)
        {
            if (info == null)
            {
                return false;
            }
            if (!GarsatorItem.IsLegalGuid(info.DevGId))
            {
                return false;
            }
            if (!XDevDataFromVerify.IsLegal(info.From))
            {
                return false;
            }
            // Start must be strictly below End: 100 and 200 pass, 200 and 200 fail. Unlike
            // DevShare.IsLegal, a Start of 0 is allowed here; Name, Comment and Rights are not
            // checked.
            if (!(info.Start < info.End))
            {
                return false;
            }
            return true;
        }
    }
}
