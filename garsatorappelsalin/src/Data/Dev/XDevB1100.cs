/*
 * Represents one device model, B1100. It keeps a sensor-lock configuration: the configuration is
 * validated when the object is built or updated, sent to the device, and the time of its last
 * confirmed sync is recorded. It also caches two dynamic snapshots, Dnmc and DnmcV2, each with its
 * own timestamp and change event. The snapshots are filled from get responses and notifications,
 * and are reset to timestamp 0 and null when a request fails or BLE disconnects. From SwVer 18,
 * key presses are sent together with the lock configuration. After a successful fast login, the
 * current configuration is pushed again.
 */
using System;
using Newtonsoft.Json;

using garsator.app.elsalin.Data.Dev.Control.SensLock;
using garsator.app.elsalin.Data.Dev.Args;

using ns.lib.common;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.dev.control;

using ns.protocol.xdev;
using ns.protocol.xdev.common;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.common.res;

using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.res;
using ns.protocol.xdev.sabw.sens;
using ns.protocol.xdev.sabw.dnmc;
using ns.protocol.xdev.sabw.ntf;

using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev
{
    //B1100
    public partial class XDevB1100 : XDevBasic, ISensLockModule
    {
        //for SensLockCfg
        protected long syncSensLockTms;
        /// <summary>
        /// An illegal configuration is replaced by the rule's default, so sensLockCfg starts out
        /// holding only a value that passed IsLegal or the default.
        /// </summary>
        public XDevB1100(IMyLog logger,XDev xd, DevCtrlSensLockCfg slCfg, bool shared = false) : base(logger,xd,shared)
        {
            sensLockCfg = SensLockConfigRule.IsLegal(slCfg) ? slCfg : SensLockConfigRule.GetDefault();
        }

        protected DevCtrlSensLockCfg sensLockCfg { get; set; }
        public DevCtrlSensLockCfg SensLockCfg { get { return sensLockCfg; } }
        public long SyncSensLockTms { get { return syncSensLockTms; } }


        public event EventHandler<DevCtrlSensLockCfgArgs> SensLockChanged;

        /// <summary>
        /// The sync timestamp is reset to 0 before sending, so SyncSensLockTms reads 0 until
        /// HandleSetSensLockCfgRes or HandleSendKeyWithSensLockCfgRes reports a non-negative
        /// result. SensLockChanged fires right after the send with the stored, possibly defaulted,
        /// configuration; it does not wait for the device's reply.
        /// </summary>
        public void UpdateSensLockConfig(DevCtrlSensLockCfg cfg)
        {
            sensLockCfg = SensLockConfigRule.IsLegal(cfg) ? cfg : SensLockConfigRule.GetDefault();

            syncSensLockTms = 0;
            DevSaBwSensLockCfg setParam = SensLockConfigRule.FetchDevSaBwSensLockCfg(SensLockCfg);
            SendSetSensLockCfgReq(setParam);

            if (SensLockChanged != null)
            {
                SensLockChanged(this, new DevCtrlSensLockCfgArgs(GId, SensLockCfg));
            }
        }

        /// <summary>
        /// This uses the same version threshold, 18, that SendAppKey uses to choose between the
        /// plain key request and the key request with lock configuration.
        /// </summary>
        public bool SupportSensLock()
        {
            return SwVer >= 18;
        }
    }











    //DnmcTms
    public partial class XDevB1100 : XDevBasic, ISensLockModule
    {
        protected long dnmcTms { get; set; }
        public long DnmcTms { get { return dnmcTms; } }
        protected DevSaBwDnmc? dnmc { get; set; }
        public DevSaBwDnmc? Dnmc { get { return dnmc; } }

        public event EventHandler<DevGIdTStruEventArgs<DevSaBwDnmc>> DnmcUpdateEvent;
        protected void RaiseDnmcUpdateEvent()
        {
            if (DnmcUpdateEvent != null)
            {
                DnmcUpdateEvent(this, new DevGIdTStruEventArgs<DevSaBwDnmc>() { GId = this.GId, Data = this.Dnmc });
            }
        }

        /// <summary>
        /// A timestamp of 0 together with null marks "no data". Callers pass these on failure or
        /// disconnect. The event fires in both the null and the non-null case. Braces in the JSON
        /// are doubled before logging, as a composite format string needs.
        /// </summary>
        protected virtual void UpdateDnmc(long tms, DevSaBwDnmc? dnmc)
        {
            dnmcTms = tms;
            this.dnmc = dnmc;
            if (!dnmc.HasValue)
            {
                Logger.Debug($"UpdateDnmc, null");
            }
            else
            {
                Logger.Debug(string.Format("update dnmc@{0}, dnmc:\r\n", tms) + JsonConvert.SerializeObject(Dnmc).Replace("{","{{").Replace("}", "}}"));
            }
            RaiseDnmcUpdateEvent();
        }




        protected long dnmcV2Tms { get; set; }
        public long DnmcV2Tms { get { return dnmcV2Tms; } }
        protected DevSaBwDnmc_V2? dnmcV2{ get; set; }
        public DevSaBwDnmc_V2? DnmcV2 { get { return dnmcV2; } }

        public event EventHandler<DevGIdTStruEventArgs<DevSaBwDnmc_V2>> DnmcV2UpdateEvent;
        protected void RaiseDnmcV2UpdateEvent()
        {
            if (DnmcV2UpdateEvent != null)
            {
                DnmcV2UpdateEvent(this, new DevGIdTStruEventArgs<DevSaBwDnmc_V2>() { GId = this.GId, Data = this.DnmcV2 });
            }
        }
        protected virtual void UpdateDnmcV2(long tms, DevSaBwDnmc_V2? dnmcV2)
        {
            dnmcV2Tms = tms;
            this.dnmcV2 = dnmcV2;
            if (!dnmcV2.HasValue)
            {
                Logger.Debug($"UpdateDnmcV2, null");
            }
            else
            {
                Logger.Debug(string.Format("update dnmc v2@{0}, dnmc v2:\r\n", tms) + JsonConvert.SerializeObject(dnmcV2).Replace("{", "{{").Replace("}", "}}"));
            }
            
            RaiseDnmcV2UpdateEvent();
        }

    }







    //LoginRes
    public partial class XDevB1100 : XDevBasic, ISensLockModule
    {
        /// <summary>
        /// Every state update that leaves BLE disconnected resets both snapshots to 0 and null, so
        /// DnmcUpdateEvent and DnmcV2UpdateEvent each fire once per such call.
        /// </summary>
        protected override void UpdateBleNetworkState(XDevBleNetworkState state, Error err)
        {
            base.UpdateBleNetworkState(state,err);

            if(!IsBleConnected())
            {
                UpdateDnmc(0, null);
                UpdateDnmcV2(0, null);
            }
        }
        protected override Error SendLoginReq()
        {
            return SendFastLoginReq();
        }
        /// <summary>
        /// After a non-negative login result, the current lock configuration is sent again, so the
        /// device receives it on each successful reconnect, not only when UpdateSensLockConfig
        /// runs.
        /// </summary>
        protected override void HandleFastLoginRes(DevU8SeqS8RsltRes res)
        {
            base.HandleFastLoginRes(res);

            if(res.Rslt >= 0)
            {
                var pm = SensLockConfigRule.FetchDevSaBwSensLockCfg(SensLockCfg);
                SendSetSensLockCfgReq(pm);
            }
        }
    }






    //GetDnmcRes
    public partial class XDevB1100 : XDevBasic, ISensLockModule
    {
        /// <summary>
        /// A negative result clears the snapshot. Otherwise the snapshot is stamped with the
        /// current time in milliseconds at receipt.
        /// </summary>
        protected override void HandleGetDnmcRes(DevSaBwGetDnmcRes res)
        {
            if (res.Rslt < 0)
            {
                UpdateDnmc(0, null);
                return;
            }

            UpdateDnmc(TimeHelper.GetNowTimeStampInMs(), res.Dnmc);
        }

        /// <summary>
        /// Notifications carry no result code, so every one is stored and stamped with the current
        /// time.
        /// </summary>
        protected override void HandleDnmcNtf(DevSaBwDnmcNtf ntf)
        {
            UpdateDnmc(TimeHelper.GetNowTimeStampInMs(), ntf.Dnmc);
        }
    }




    //GetDnmc_V2_Res
    public partial class XDevB1100 : XDevBasic, ISensLockModule
    {

        protected override void HandleGetDnmc_V2_Res(DevSaBwGetDnmc_V2_Res res)
        {
            if (res.Rslt < 0)
            {
                UpdateDnmcV2(0, null);
                return;
            }

            UpdateDnmcV2(TimeHelper.GetNowTimeStampInMs(), res.DnmcV2);
        }

        protected override void HandleDnmc_V2_Ntf(DevSaBwDnmc_V2_Ntf ntf)
        {
            UpdateDnmcV2(TimeHelper.GetNowTimeStampInMs(), ntf.DnmcV2);
        }
    }





    //SendAppKeyRes
    public partial class XDevB1100 : XDevBasic, ISensLockModule
    {
        /// <summary>
        /// Below SwVer 18 the base class sends the key alone. Otherwise one request carries the
        /// sequence number, the key, the parameter and the converted lock configuration. The local
        /// sensLockCfg here is the protocol form and hides the field of the same name.
        /// </summary>
        public override Error SendAppKey(DevSaBwAppKeyDef key, byte param)
        {
            if (SwVer < 18)
            {
                return base.SendAppKey(key, param);
            }


            var sensLockCfg = SensLockConfigRule.FetchDevSaBwSensLockCfg(SensLockCfg);

            DevSaBwSendKeyWithSensLockCfgReq req = DevSaBwSendKeyWithSensLockCfgReq.Encode(DevU8SeqUtil.Seq, (byte)key, param, sensLockCfg);
            Logger.Debug($"send key {key}/{param} with sens lock:" + "\r\n  " + JsonConvert.SerializeObject(req).Replace("{", "{{").Replace("}", "}}"));


            return SendToBleConnector(Convertor.StructToBytes(req));
        }


        /// <summary>
        /// Only a non-negative result advances the sync timestamp; a failure leaves the previous
        /// value in place.
        /// </summary>
        protected override void HandleSendKeyWithSensLockCfgRes(DevU8SeqS8RsltRes res)
        {
            Logger.Debug($"dev:{Name}/{GId} rec send key with sens lock cfg res,seq/rslt:{res.Seq}/{res.Rslt}");

            if(res.Rslt >= 0)
            {
                syncSensLockTms = TimeHelper.GetNowTimeStampInMs();
            }
        }

        /// <summary>
        /// The base handler runs first; after it, a non-negative result stamps the sync time.
        /// </summary>
        protected override void HandleSetSensLockCfgRes(DevU8SeqS8RsltRes res)
        {
            base.HandleSetSensLockCfgRes(res);

            if(res.Rslt >= 0)
            {
                syncSensLockTms = TimeHelper.GetNowTimeStampInMs();
            }
        }

    }
}
