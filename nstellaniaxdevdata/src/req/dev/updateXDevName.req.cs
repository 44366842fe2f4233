/*
 * Request to rename a device for a user, with the device id and the new name wrapped in
 * UpdateXDevNameInfo. Validation checks the user id first and then hands off to the info object's
 * own check.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req.dev
{
    public class UpdateXDevNameReq : GarsatorItem
    {
        [JsonProperty("userGId")]
        public string UserGId { get; set; }

        [JsonProperty("info")]
        public UpdateXDevNameInfo Info { get; set; }

        public UpdateXDevNameReq()
        {
        }

        public UpdateXDevNameReq(string userGId, string devGId, string name)
        {
            this.UserGId = userGId;
            // Always builds a new info object, so Info is non-null after this constructor.
            this.Info = new UpdateXDevNameInfo(devGId, name);
        }

        public static bool IsLegal(UpdateXDevNameReq req)
        {
            if (req is null)
            {
                return false;
            }
            if (!IsLegalGuid(req.UserGId))
            {
                return false;
            }
            // A null Info fails here through UpdateXDevNameInfo.IsLegal.
            if (!UpdateXDevNameInfo.IsLegal(req.Info))
            {
                return false;
            }
            return true;
        }
    }

    public class UpdateXDevNameInfo
    { 
        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        public UpdateXDevNameInfo()
        {
        }

        public UpdateXDevNameInfo(string devGId, string name)
        {
            this.DevGId = devGId;
            this.Name = name;
        }

        /// <summary>
        /// Only the device id is checked; Name may be null or empty and still pass.
        /// </summary>
        public static bool IsLegal(UpdateXDevNameInfo req)
        {
            if (req == null)
            {
                return false;
            }
            if (!GarsatorItem.IsLegalGuid(req.DevGId))
            {
                return false;
            }
            return true;
        }
    }
}
