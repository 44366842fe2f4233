/*
 * Device type B3101, which adds nothing to B3100 and takes all of its behaviour.
 */
using ns.tellania.xdevdata.dev;
using ns.lib.common;


namespace garsator.app.elsalin.Data.Dev
{
    public class XDevB3101 : XDevB3100
    {
        //---------------------------------
        public XDevB3101(IMyLog logger, XDev xd, bool shared = false) : base(logger, xd, shared)
        {

        }

    }
}
