/*
 * Notification carrying a newly added device with its id and an unsigned index; the constructor
 * stores the fields as given, without checks.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.dev;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.ntf.dev
{
    public class AddDevNtf : NtfMsg
    {
        public string GId { get; set; }

        public XDev Dev { get; set; }

        public ulong Idx { get; set; }

        public AddDevNtf()
        {}

        public AddDevNtf(string devGId, XDev dev, ulong idx)
        {
            this.GId = devGId;
            this.Dev = dev;
            this.Idx = idx;
        }
    }
}
