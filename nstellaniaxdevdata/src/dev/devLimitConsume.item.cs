/*
 * Records a named counter value together with a long sync stamp, serialized to JSON under the
 * lower-case keys given in the attributes.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.dev
{
    public class XDevLimitConsumeItem
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }

        [JsonProperty("lastSync")]
        public long LastSync { get; set; }

        public XDevLimitConsumeItem()
        { }

        /// <summary>
        /// Stores the arguments as given, without checks.
        /// </summary>
        public XDevLimitConsumeItem(string name, int va, long lastSync)
        {
            this.Name = name;
            this.Value = va;
            this.LastSync = lastSync;
        }
    }    
}
