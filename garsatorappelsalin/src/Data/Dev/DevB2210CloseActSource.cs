/*
 * Device data source that replaces the inherited close-action query with a fixed list of supported
 * codes and passes its constructor arguments unchanged to the base class.
 */
using System.Collections.Generic;
using garsator.app.elsalin.Data.LocalData;
using ns.tellania.xdevdata.dev;
using ns.lib.common;
using ns.tellania.xdevdata.dev.control;
using ns.tellania.xdevdata.dev.body;
using ns.tellania.xdevdata.cnst;

namespace garsator.app.elsalin.Data.Dev
{
    public class DevB2210CloseActSource :XDevB2110
    {
        public DevB2210CloseActSource(IMyLog logger, XDev xd, bool shared = false) :
          base(logger, xd, shared)
        {
           
        }

        public override IList<byte> GetSupportCloseAct()
        {
            // Returns a new list on each call, so a caller can change it without affecting later
            // results.
            return new List<byte>
            {
                0,
                1,
                2
            };
        }
    }
}
