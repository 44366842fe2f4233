/*
 * Device object for the S1100 model. Login uses the fast request for software version 17 and above
 * and the normal one below that. After either login reply, it asks the device for its dynamic
 * state. It keeps the latest snapshot with the ms time it was stored, refreshing it from both the
 * reply and unsolicited notifications and raising DnmcUpdateEvent each time.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.dev.control;
using ns.lib.common;
using ns.protocol.xdev.common;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.common.res;
using ns.protocol.xdev.sabw.dnmc;
using ns.protocol.xdev.sabw.ntf;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.res;
using ns.garsator.global.def;
using Plugin.BLE.Abstractions.EventArgs;
using System;
using System.Threading.Tasks;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev
{
    public class XDevS1100 : XDevBasic
    {

        public XDevS1100(IMyLog logger
            , XDev xd
            , bool shared = false)
            : base(logger, xd, shared)
        {
        }

        #region 设备DNMC
        /// <summary>
        /// Time of the last snapshot in ms; 0 marks a snapshot taken from a failed request.
        /// </summary>
        protected long dnmcTms { get; set; }
        public long DnmcTms { get { return dnmcTms; } }
        protected DevSaBwDnmc dnmc { get; set; }
        public DevSaBwDnmc Dnmc { get { return dnmc; } }

        public event EventHandler<DevGIdTStruEventArgs<DevSaBwDnmc>> DnmcUpdateEvent;
        protected void RaiseDnmcUpdateEvent()
        {
            if (DnmcUpdateEvent != null)
            {
                DnmcUpdateEvent.Invoke(this
                    , new DevGIdTStruEventArgs<DevSaBwDnmc>()
                    {
                        GId = GId,
                        Data = Dnmc,
                    });
            }
        }

        /// <summary>
        /// Both fields are set before the event fires, so handlers reading Dnmc or DnmcTms see the
        /// new values.
        /// </summary>
        protected void UpdateDnmc(long tms, DevSaBwDnmc dnmc)
        {
            this.dnmcTms = tms;
            this.dnmc = dnmc;
            Logger.Debug($"update dnmc@{tms}, dnmc:\r\n{Newtonsoft.Json.JsonConvert.SerializeObject(this.Dnmc).Replace("{", "{{").Replace("}", "}}")}");
            RaiseDnmcUpdateEvent();
        }
        #endregion

        protected override Error SendLoginReq()
        {
            // Example: SwVer 16 sends the normal login, SwVer 17 the fast one.
            if (Dev.SwVer >= 17)
            {
                return SendFastLoginReq();
            }

            return SendNormalLoginReq();
        }

        /// <summary>
        /// Base handling runs first, then the dynamic-state request goes out with the current Seq.
        /// The fast-login override does the same, so either path ends by fetching the state.
        /// </summary>
        protected override void HandleNormalLoginRes(DevU8SeqS8RsltRes res)
        {
            base.HandleNormalLoginRes(res);

            SendToBleConnector(DevU8SeqReq.ToBin((ushort)ns.protocol.xdev.sabw.DevSaBwMsgId.GetDnmcReq
                , Seq));
        }

        protected override void HandleFastLoginRes(DevU8SeqS8RsltRes res)
        {
            base.HandleFastLoginRes(res);

            SendToBleConnector(DevU8SeqReq.ToBin((ushort)ns.protocol.xdev.sabw.DevSaBwMsgId.GetDnmcReq
                , Seq));
        }

        protected override void HandleGetOwnerInfoRes(DevSaBwGetOwnerRes res)
        {
            base.HandleGetOwnerInfoRes(res);
            // Base handling runs first; the customer id is turned into text by interpolation
            // before it is compared with Dev.CustomerCode.
            if (false == $"{res.Info.CustomerId}".Equals(Dev.CustomerCode))
            {
                Task.Run(() => {  });
            }
        }

        protected override void HandleGetDnmcRes(DevSaBwGetDnmcRes res)
        {
            // A negative Rslt still stores res.Dnmc but with time 0; e.g. Rslt=-1 gives DnmcTms 0,
            // while Rslt=0 gives the current time.
            UpdateDnmc(res.Rslt < 0 ? 0 : TimeHelper.GetNowTimeStampInMs(), res.Dnmc);
        }

        protected override void HandleDnmcNtf(DevSaBwDnmcNtf ntf)
        {
            UpdateDnmc(TimeHelper.GetNowTimeStampInMs(), ntf.Dnmc);
        }
    }
}
