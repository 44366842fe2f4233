/*
 * Device type for the B2220 model. It inherits all B2110 behaviour, including flash id recovery
 * from software version 18, and offers the same two close actions.
 */
using ns.tellania.xdevdata.dev;
using ns.lib.common;
using System.Collections.Generic;


namespace garsator.app.elsalin.Data.Dev
{
    public class XDevB2220 : XDevB2110
    {
        //---------------------------------
        public XDevB2220(IMyLog logger, XDev xd, bool shared = false) : base(logger, xd, shared)
        {

        }

        //------------------------------
        public override IList<byte> GetSupportCloseAct()
        {
            return new List<byte> { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksFire), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksMvFire) };
        }

    }
}
