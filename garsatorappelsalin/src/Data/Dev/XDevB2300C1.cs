/*
 * Device variant that keeps the inherited battery voltage reporting but lists its own supported
 * close actions.
 */
using System.Collections.Generic;
using ns.protocol.xdev.sabw;

namespace garsator.app.elsalin.Data.Dev
{
    public class XDevB2300C1 : XDevB2200
    {
        public XDevB2300C1(ns.lib.common.IMyLog logger, ns.tellania.xdevdata.dev.XDev xd, bool shared = false) : base(logger, xd, shared)
        {
        }

        /// <summary>
        /// Returns three close-action codes as bytes: normal, advance and delay.
        /// </summary>
        public override IList<byte> GetSupportCloseAct()
        {
            return new List<byte> { (byte)GS.GsCloseAct.GsCloseAct_Normal, (byte)GS.GsCloseAct.GsCloseAct_Advance, (byte)GS.GsCloseAct.GsCloseAct_Delay };
        }
    }
}
