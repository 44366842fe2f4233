/*
 * Request for a set of devices by id list, with constructors for a single id or a whole list.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ns.tellania.xdevdata.req.dev
{
    public class GetDevsByGIdsReq : GarsatorItem
    {
        public List<string> DevGIds { get; set; }

        public GetDevsByGIdsReq()
        {
        }

        public GetDevsByGIdsReq(string devGId)
        {
            this.DevGIds = new List<string>() {
                devGId
            };
        }

        public GetDevsByGIdsReq(List<string> devGIds)
        {
            // The list is stored as given, so a null argument leaves DevGIds null and IsLegal then
            // returns false.
            this.DevGIds = devGIds;
        }

        public static bool IsLegal(GetDevsByGIdsReq req)
        {
            if (req is null)
            {
                return false;
            }
            if (req.DevGIds == null)
            {
                return false;
            }
            // Stops at the first id that fails IsLegalGuid; an empty list passes because no id
            // fails.
            var notLegalList = req.DevGIds.Where(gid => !IsLegalGuid(gid)).Take(1);
            return !notLegalList.Any();
        }
    }
}
