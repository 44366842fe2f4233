/*
 * Links one user to one device and records where the link came from and when it was added. It also
 * offers a validity check and helpers that join two GIds into one composite key and split that key
 * back apart. IsLegal requires both GIds to pass the shared GUID check and From to pass
 * XDevDataFromVerify.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;
using System;

namespace ns.tellania.xdevdata.ass
{
    public class UserDevice : GarsatorItem
    {
        [JsonProperty("userGId")]
        public string? UserGId { get; set; }

        [JsonProperty("devGId")]
        public string? DevGId { get; set; }

        [JsonProperty("from")]
        public string? From { get; set; }

        [JsonProperty("addTime")]
        public long AddTime { get; set; }

        public UserDevice()
        {

        }

        public UserDevice(string ugid, string dgid, string from, long addTms)
        {
            UserGId = ugid;
            DevGId = dgid;
            From = from;
            AddTime = addTms;
        }

        public static bool IsLegal(UserDevice? ass)
        {
            if (null == ass)
            {
                return false;
            }

            if (false == IsLegalGuid(ass.UserGId) || false == IsLegalGuid(ass.DevGId))
            {
                return false;
            }

            if (false == XDevDataFromVerify.IsLegal(ass.From))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Joins the two GIds with an underscore, so user "u1" and device "d1" give "u1_d1";
        /// returns null if either part is null or empty.
        /// </summary>
        public static string? GenerateUserDevGId(string userGId, string devGId )
        {
            if (string.IsNullOrEmpty(userGId) || string.IsNullOrEmpty(devGId))
            {
                return null;
            }
            return userGId + "_" + devGId;
        }

        public static string? FetchUserGIdFromUserDevGId(string udgid )
        {
            if (string.IsNullOrEmpty(udgid))
            {
                return null;
            }
            // Takes the text before the first underscore, so "u1_d1" yields "u1".
            return udgid.Split('_')[0];
        }


        public static string? FetchDevGIdFromUserDevGId(string udgid)
        {
            if (string.IsNullOrEmpty(udgid))
            {
                return null;
            }
            // Takes the text between the first and second underscore, so "u1_d1" yields "d1".
            return udgid.Split('_')[1];
        }
    }
}
