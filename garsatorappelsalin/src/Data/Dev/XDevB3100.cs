/*
 * Extends the B2110 device for B3100 models. From software version 21 it creates OSK, NFC and auto
 * lock modules and offers a third close action. It also adds away actions, uses its own voltage
 * scale, and keeps the last MKey configuration reported by the device. Get and set replies update
 * that configuration, then raise MKeyCfgUpdateEvent with the device GId.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.dev;
using ns.lib.common;
using ns.protocol.xdev.sabw.mkey;
using System;
using System.Collections.Generic;
using garsator.app.elsalin.Data.Args;
using garsator.app.elsalin.Data.Dev.DevMod.AutoLock;
using garsator.app.elsalin.Data.Dev.DevMod.Nfc;
using garsator.app.elsalin.Data.Dev.DevMod.OSK;

namespace garsator.app.elsalin.Data.Dev
{
    public class XDevB3100 : XDevB2110, DevMod.IMKeyCfgMod
    {
        //---------------------------------
        public XDevB3100(IMyLog logger, XDev xd, bool shared = false) : base(logger, xd, shared)
        {
            // Below version 21 these module fields keep whatever the base constructors set.
            if (SwVer >= 21)
            {
                oskMod = new GnrOSKMod(this);
                nfcMod = new GnrNfcMod(this);
                autoLockMod = new GnrAutoLockMod(this);
            }
        }
        //------------------------------
        public override IList<byte> GetSupportCloseAct()
        {
            // Version 21 and later add OksOSKFire to the two actions that older versions support.
            if (SwVer < 21)
            {
                return new List<byte> { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksFire), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksMvFire) };
            }
            return new List<byte> { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksFire), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksMvFire), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksOSKFire) };
        }
        //------------------------------
        public override IList<byte> GetSupportAwayAct()
        {
            // The away actions are Arm and Disarm at every software version.
            return new List<byte> { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3AwayAct.Arm), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3AwayAct.Disarm) };
        }
        //------------------------------
        public override uint? BatVoltageInMv
        {
            get
            {
                if (!DnmcV3.HasValue)
                {
                    return null;
                }
                // The constants 3300 and 76 replace the base's 76 and 3000. For example, raw 100
                // gives 100*3300*76 = 25,080,000, then /1023 = 24516, then +650 = 25166.
                return Convert.ToUInt32(dnmcV3.Value.InputVolRtAdVa) * 3300U * 76 / 1023 + 650;
            }
        }
        //---------------------------------
        protected DevSaBwMKeyCfg? mkeyCfg { get; set; }
        /// <summary>
        /// Read-only view. Only the reply handlers below write the backing property.
        /// </summary>
        public DevSaBwMKeyCfg? MKeyCfg { 
            get
            {
                return mkeyCfg;
            }
        }

        public event EventHandler<DevGIdTStruEventArgs<DevSaBwMKeyCfg>> MKeyCfgUpdateEvent;

        //---------------------------------
        public uint? AccVolInMv
        {
            get
            {
                if (!DnmcV3.HasValue)
                {
                    return null;
                }
                // Uses the same scale as BatVoltageInMv but without the 650 offset, so raw 100
                // gives 24516.
                return Convert.ToUInt32(DnmcV3.Value.AccVolRtAdVa) * 3300U * 76 / 1023;
            }
        }

        //====================================================
        protected override void HandleGetMkeyCfgRes(ns.protocol.xdev.sabw.res.DevSaBwSGMKeyCfgRes res)
        {
            base.HandleGetMkeyCfgRes(res);
            // The configuration from a get reply is stored without checking its result, unlike the
            // set path.
            mkeyCfg = res.Cfg;
            MKeyCfgUpdateEvent?.Invoke(this, new() { GId = GId, Data = MKeyCfg });
        }
        //-------------------------------------------------------
        protected override void HandleSetMKeyCfgRes(ns.protocol.xdev.sabw.res.DevSaBwSGMKeyCfgRes res)
        {
            base.HandleSetMKeyCfgRes(res);
            // A failed set clears the stored configuration to null, so listeners see no
            // configuration rather than a stale one. The event fires in both cases.
            if (res.Rslt < 0)
            {
                mkeyCfg = null;
            }
            else
            {
                mkeyCfg = res.Cfg;
            }
            MKeyCfgUpdateEvent?.Invoke(this, new() { GId = GId, Data = MKeyCfg });
        }
    }
}
