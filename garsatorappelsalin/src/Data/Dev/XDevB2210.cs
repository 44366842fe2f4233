/*
 * Device variant reusing its base's battery-voltage behaviour without change.
 */
namespace garsator.app.elsalin.Data.Dev
{
    public class XDevB2210 : XDevB2200
    {
        public XDevB2210(ns.lib.common.IMyLog logger, ns.tellania.xdevdata.dev.XDev xd, bool shared = false) : base(logger, xd, shared)
        {
        }
    }
}
