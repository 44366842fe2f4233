/*
 * Device type for B3200. It keeps the B3100 voltage scale, away actions and MKey handling, but
 * removes the OSK module that the base constructor creates. It still lists OksOSKFire among its
 * close actions from version 21.
 */
using System.Collections.Generic;

using ns.tellania.xdevdata.dev;
using ns.lib.common;

using garsator.app.elsalin.Data.Dev.DevMod.AutoLock;
using garsator.app.elsalin.Data.Dev.DevMod.Nfc;
using garsator.app.elsalin.Data.Args;
using ns.tellania.cmn;

namespace garsator.app.elsalin.Data.Dev
{
    public class XDevB3200 : XDevB3100
    {
        //---------------------------------
        public XDevB3200(IMyLog logger, XDev xd, bool shared = false) : base(logger, xd, shared)
        {
            // the base made an OSK module from version 21; this model has none
            oskMod = null;
            // B3100's constructor has already built NFC and auto lock modules for version 21 and
            // later, and these lines replace them with new instances.
            if (SwVer >= 21)
            {
                nfcMod = new GnrNfcMod(this);
                autoLockMod = new GnrAutoLockMod(this);
            }
        }

        //------------------------------
        public override IList<byte> GetSupportCloseAct()
        {
            // Uses the same lists and the same version-21 split as B3100.
            if (SwVer < 21)
            {
                return new List<byte> { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksFire), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksMvFire) };
            }
            return new List<byte> { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksFire), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksMvFire), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksOSKFire) };
        }
    }
}
