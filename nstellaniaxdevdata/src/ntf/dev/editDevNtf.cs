/*
 * Notification carrying an edited device with its id and an unsigned index, shaped like AddDevNtf.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.dev;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.ntf.dev
{
    public class EditDevNtf : NtfMsg
    {
        public string GId { get; set; }

        /// <summary>
        /// The fully qualified name is the same XDev type the constructor takes.
        /// </summary>
        public ns.tellania.xdevdata.dev.XDev Dev { get; set; }

        public ulong Idx { get; set; }

        public EditDevNtf()
        {}

        public EditDevNtf(string gid, XDev dev, ulong idx)
        {
            this.GId = gid;
            this.Dev = dev;
            this.Idx = idx;
        }
    }
}
