/*
 * Describes one named limit with an integer value and extra text, and validates it by looking the
 * name up in the table that XDevLimitVerify loads.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.dev
{
    public class XDevLimitItem
    { 
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }

        [JsonProperty("extra")]
        public string Extra { get; set; }

        public XDevLimitItem()
        {
        }

        public XDevLimitItem(
            string name,
            int va,
            string extra
        )
        {
            this.Name = name;
            this.Value = va;
            this.Extra = extra;
        }

        /// <summary>
        /// Only the name is checked; Value and Extra may hold anything. Calling this can trigger
        /// the first load of the verify table.
        /// </summary>
        public static bool IsLegal(XDevLimitItem lmt)
        {
            if(lmt == null) {
                return false;
            }
            if(!XDevLimitVerify.IsLimitNameExists(lmt.Name)) {
                return false;
            }
            return true;
        }
    }
}
