/*
 * Represents the B2100 device model, which has a Sens3 configuration, BLE pairing, a work-state
 * tone volume and a V3 dynamic snapshot. On login it sends one buffer holding three requests: fast
 * login, get work-state volume and get Sens3 config. The replies fill the cached Sens3Cfg and
 * WorkStateToneVol. Each cached value raises its own event whenever it is assigned, and a BLE
 * disconnect resets Sens3Cfg, BlePairSummary and DnmcV3. The class also publishes fixed parameter
 * ranges for configuration, several of which depend on Model and SwVer. It also supplies BLE
 * connection timings and a name filter built from the device GId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Essentials;

using Plugin.BLE.Abstractions;

using garsator.xdev.bt.Connector;
using garsator.xdev.bt.Filter.Basic;
using garsator.xdev.bt.Filter.Basic.Name;
using garsator.xdev.bt.Filter.Comparison.Name;

using garsator.app.elsalin.Data.Args;
using garsator.app.elsalin.Data.Dev.Bt;
using garsator.app.elsalin.Data.Dev.Args;
using garsator.app.elsalin.Data.Dev.Control.Sens3;

using ns.lib.common;
using ns.garsator.global.def;
using ns.tellania.cmn.error;
using ns.proxy.xdevdata;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.dev.control;

using ns.protocol.xdev;
using ns.protocol.xdev.common;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.common.res;


using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.ntf;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.res;
using ns.protocol.xdev.sabw.sens;
using ns.protocol.xdev.sabw.dnmc;



namespace garsator.app.elsalin.Data.Dev
{
    //B2100
    public partial class XDevB2100 : XDevBasic, ISens3Module, IDevBleCtrlMod, DevMod.IWorkStateToneVolMod
    {
        public XDevB2100(IMyLog logger, XDev xd, bool shared = false) : base(logger, xd, shared)
        {
        }







        protected Sens3Config sens3Cfg { get; set; }
        /// <summary>
        /// The setter raises DevCtrlSens3CfgUpdateEvent on every assignment, including null and a
        /// value equal to the current one. Disconnects and failed responses therefore also notify
        /// listeners.
        /// </summary>
        public Sens3Config Sens3Cfg
        {
            get
            {
                return sens3Cfg;
            }
            protected set
            {
                sens3Cfg = value;
                RaiseCtrlSens3CfgUpdateEvent();
            }
        }





        public event EventHandler<DevCtrlSens3CfgArgs> DevCtrlSens3CfgUpdateEvent;
        protected void RaiseCtrlSens3CfgUpdateEvent()
        {
            if (DevCtrlSens3CfgUpdateEvent != null)
            {
                DevCtrlSens3CfgUpdateEvent(this, new DevCtrlSens3CfgArgs(GId, Sens3Cfg));
            }
        }
    }








    //ISens3Module
    public partial class XDevB2100 : XDevBasic, ISens3Module, IDevBleCtrlMod, DevMod.IWorkStateToneVolMod
    {
        /// <summary>
        /// Guid.Parse throws on a string that is not a GUID. The 16-byte GUID array is reduced to a
        /// UInt32 summary and written in decimal after a fixed prefix. GenerateNameFilter matches
        /// advertised names against this same string.
        /// </summary>
        public string GenerateBleGapName(string devGId)
        {
            var dgi = Guid.Parse(devGId);
            UInt32 summary = Sens3ConfigRule.CalcDevGIdSummary(dgi.ToByteArray());
            return string.Format("GY1{0}", summary);
        }

        /// <summary>
        /// Only SwVer 16 is limited to OksFire. Every other version, newer or older, gets both
        /// OksFire and OksMvFire. A new list is built on each call.
        /// </summary>
        public virtual IList<byte> GetSupportCloseAct()
        {
            if (16 == this.SwVer)
            {
                return new List<byte>() { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksFire) };
            }
            return new List<byte>() { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksFire), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksMvFire) };
        }


        public virtual byte DefaultCloseAct { get { return (byte)ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksFire; } }

        /// <summary>
        /// The narrower range 1–2 (default 1) applies only when Model is B2100 and SwVer is below
        /// 18. For example, SwVer 17 gets 1–2, while SwVer 18 gets 1–3 (default 2).
        /// </summary>
        public virtual VaRangeAlm_T<byte> VbrtSensLvlItem
        {
            get
            {
                if (XDevAppModelDef.B2100 == Model && SwVer < 18)
                {
                    return new VaRangeAlm_T<byte>()
                    {
                        Min = 1,
                        Max = 2,
                        Default = 1,
                        LowAlm = 1,
                        HighAlm = 2
                    };
                }
                return new VaRangeAlm_T<byte>()
                {
                    Min = 1,
                    Max = 3,
                    Default = 2,
                    LowAlm = 1,
                    HighAlm = 2
                };
            }
        }

        /// <summary>
        /// The old range 1–2 and the new range 4–5 do not overlap. A level chosen under SwVer below
        /// 18 therefore lies outside the range offered from SwVer 18 on.
        /// </summary>
        public virtual VaRangeAlm_T<byte> WhlMvSensLvlItem
        {
            get
            {
                if (XDevAppModelDef.B2100 == Model && SwVer < 18)
                {
                    return new VaRangeAlm_T<byte>()
                    {
                        Min = 1,
                        Max = 2,
                        Default = 2,
                        LowAlm = 1,
                        HighAlm = 2
                    };
                }

                return new VaRangeAlm_T<byte>()
                {
                    Min = 4,
                    Max = 5,
                    Default = 4,
                    LowAlm = 4,
                    HighAlm = 5
                };
            }
        }


        public virtual VaRangeAlm_T<byte> CheckStopTmoSecItem
        {
            get
            {
                return new VaRangeAlm_T<byte>()
                {
                    Min = 2,
                    Max = 4,
                    Default = 3,
                    LowAlm = 2,
                    HighAlm = 4
                };
            }
        }


        /// <summary>
        /// Min, Max and Default are all 1000, so the range admits a single value. The same holds
        /// for the other three window items, with 1000 for start and 3000 for stop.
        /// </summary>
        public virtual VaRangeAlm_T<UInt16> StartAvgWndMsItem
        {
            get
            {
                return new VaRangeAlm_T<UInt16>()
                {
                    Min = 1000,
                    Max = 1000,
                    Default = 1000,
                    LowAlm = 1000,
                    HighAlm = 1000
                };
            }
        }

        public virtual VaRangeAlm_T<UInt16> StartTailWndMsItem
        {
            get
            {
                return new VaRangeAlm_T<UInt16>()
                {
                    Min = 1000,
                    Max = 1000,
                    Default = 1000,
                    LowAlm = 1000,
                    HighAlm = 1000
                };
            }
        }


        public virtual VaRangeAlm_T<UInt16> StopAvgWndMsItem
        {
            get
            {
                return new VaRangeAlm_T<UInt16>()
                {
                    Min = 3000,
                    Max = 3000,
                    Default = 3000,
                    LowAlm = 3000,
                    HighAlm = 3000
                };
            }
        }

        public virtual VaRangeAlm_T<UInt16> StopTailWndMsItem
        {
            get
            {
                return new VaRangeAlm_T<UInt16>()
                {
                    Min = 3000,
                    Max = 3000,
                    Default = 3000,
                    LowAlm = 3000,
                    HighAlm = 3000
                };
            }
        }


        /// <summary>
        /// These two distances, 300 and 700 cm, are constants that do not vary with Model or SwVer.
        /// </summary>
        public virtual UInt16 NearestRssiDistanceCm
        {
            get
            {
                return 300;
            }
        }

        public virtual UInt16 FastestRssiDistanceCm
        {
            get
            {
                return 700;
            }
        }


        public virtual byte StartStopHys
        {
            get
            {
                return 3;
            }
        }




        /// <summary>
        /// Values are negative RSSI levels. The high alarm, -65, sits below the maximum, -60, so
        /// the top of the allowed range also lies inside the alarm band.
        /// </summary>
        public virtual VaRangeAlm_T<SByte> RssiThItem
        {
            get
            {
                return new VaRangeAlm_T<SByte>()
                {
                    Min = -100,
                    Max = -60,
                    Default = -75,
                    LowAlm = -100,
                    HighAlm = -65
                };
            }
        }





        /// <summary>
        /// Arm is the only away action offered, and it also serves as DefaultAwayAct.
        /// </summary>
        public virtual IList<byte> GetSupportAwayAct()
        {
            return new List<byte>() { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3AwayAct.Arm) };
        }


        public virtual byte DefaultAwayAct { get { return (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3AwayAct.Arm); } }


        
        /// <summary>
        /// The low alarm, 2, sits above the minimum, 1, so the lowest allowed value already lies in
        /// the alarm band.
        /// </summary>
        public virtual VaRangeAlm_T<byte> ExitOksSndTmsItem
        {
            get
            {
                return new VaRangeAlm_T<byte>()
                {
                    Min = 1,
                    Max = 5,
                    Default = 3,
                    LowAlm = 2,
                    HighAlm = 5
                };
            }
        }
    }
















    //DnmcV3Tms
    public partial class XDevB2100 : XDevBasic, ISens3Module, IDevBleCtrlMod, DevMod.IWorkStateToneVolMod
    {
        protected long dnmcV3Tms{ get; set; }
        public long DnmcV3Tms { get { return dnmcV3Tms; } }
        protected DevSaBwDnmc_V3? dnmcV3 { get; set; }
        public DevSaBwDnmc_V3? DnmcV3 { get { return dnmcV3; } }

        public event EventHandler<DevGIdTStruEventArgs<DevSaBwDnmc_V3>> DnmcV3UpdateEvent;
        /// <summary>
        /// Unlike the B1100 snapshot updates, this one does not log. A timestamp of 0 marks a
        /// failed or disconnected state.
        /// </summary>
        protected void UpdateDnmcV3(long tms, DevSaBwDnmc_V3? dnmcV3)
        {
            dnmcV3Tms = tms;
            this.dnmcV3 = dnmcV3;


            RaiseDnmcV3UpdateEvent();
        }
        protected void RaiseDnmcV3UpdateEvent()
        {
            if (DnmcV3UpdateEvent != null)
            {
                DnmcV3UpdateEvent(this, new DevGIdTStruEventArgs<DevSaBwDnmc_V3>() { GId = this.GId, Data = this.DnmcV3 });
            }
        }

    }








    //DevModArm
    public partial class XDevB2100 : XDevBasic, ISens3Module, IDevBleCtrlMod, DevMod.IWorkStateToneVolMod
    {
        /// <summary>
        /// Both versions allow 1–10. Older B2100 firmware (SwVer below 18) defaults to 1 with high
        /// alarm 3; the rest default to 2 with high alarm 4.
        /// </summary>
        public override VaRangeAlm_T<byte> ArmVbrtSensLvlParam
        {
            get
            {
                if (XDevAppModelDef.B2100 == Model && SwVer < 18)
                {
                    return new VaRangeAlm_T<byte>()
                    {
                        Min = 1,
                        Max = 10,
                        Default = 1,
                        LowAlm = 1,
                        HighAlm = 3
                    };
                }
                return new VaRangeAlm_T<byte>()
                {
                    Min = 1,
                    Max = 10,
                    Default = 2,
                    LowAlm = 1,
                    HighAlm = 4
                };
            }
        }

        /// <summary>
        /// Older B2100 firmware uses 1–5 with default 2. From SwVer 18, or for another model, the
        /// range is 4–8 with default 5.
        /// </summary>
        public override VaRangeAlm_T<byte> ArmWhlMvSensLvlParam
        {
            get
            {
                if (XDevAppModelDef.B2100 == Model && SwVer < 18)
                {
                    return new VaRangeAlm_T<byte>()
                    {
                        Min = 1,
                        Max = 5,
                        Default = 2,
                        LowAlm = 2,
                        HighAlm = 5
                    };
                }
                return new VaRangeAlm_T<byte>()
                {
                    Min = 4,
                    Max = 8,
                    Default = 5,
                    LowAlm = 4,
                    HighAlm = 8
                };
            }
        }
    }









    //WorkStateToneVol
    public partial class XDevB2100 : XDevBasic, ISens3Module, IDevBleCtrlMod, DevMod.IWorkStateToneVolMod
    {
        /// <summary>
        /// This is true from SwVer 17, one version earlier than the SwVer 18 threshold used by the
        /// sensitivity ranges.
        /// </summary>
        public bool Support
        {
            get
            {
                return this.SwVer >= 17;
            }
        }

        protected long workStateToneVolLoadTms;
        public long WorkStateToneVolLoadTms { get { return workStateToneVolLoadTms; } }
        protected DevSaBwWorkStateToneVol? workStateToneVol;
        public DevSaBwWorkStateToneVol? WorkStateToneVol { get { return workStateToneVol; } }

        public event EventHandler<DevGIdTStruEventArgs<DevSaBwWorkStateToneVol>> WorkStateToneVolUpdateEvent;
        /// <summary>
        /// The event carries the vol argument passed in. That argument is null with timestamp 0
        /// when the device reported a failure.
        /// </summary>
        protected void UpdateWorkStateToneVol(long tms, DevSaBwWorkStateToneVol? vol)
        {
            workStateToneVolLoadTms = tms;
            workStateToneVol = vol;
            if (WorkStateToneVolUpdateEvent != null)
            {
                WorkStateToneVolUpdateEvent(this, new DevGIdTStruEventArgs<DevSaBwWorkStateToneVol>() { GId = this.GId, Data = vol });
            }
        }

        /// <summary>
        /// The base handler runs before the cache changes. A negative result clears the cached
        /// volume instead of keeping the previous one.
        /// </summary>
        protected override void HandleGetWorkStateToneVolRes(DevSaBwSGWorkStateToneVolRes res)
        {
            base.HandleGetWorkStateToneVolRes(res);
            if (res.Rslt < 0)
            {
                UpdateWorkStateToneVol(0, null);
                return;
            }

            UpdateWorkStateToneVol(TimeHelper.GetNowTimeStampInMs(), res.Vol);
        }

        /// <summary>
        /// Get and set replies share one response type and update the cache the same way. A
        /// successful set therefore leaves the cache holding the volume the device echoed back.
        /// </summary>
        protected override void HandleSetWorkStateToneVolRes(DevSaBwSGWorkStateToneVolRes res)
        {
            base.HandleSetWorkStateToneVolRes(res);
            if (res.Rslt < 0)
            {
                UpdateWorkStateToneVol(0, null);
                return;
            }
            UpdateWorkStateToneVol(TimeHelper.GetNowTimeStampInMs(), res.Vol);
        }
    }







    //BleUtil
    public partial class XDevB2100 : XDevBasic, ISens3Module, IDevBleCtrlMod, DevMod.IWorkStateToneVolMod
    {
        /// <summary>
        /// Each update that leaves BLE disconnected raises three events: the Sens3Cfg setter's, the
        /// BlePairSummary setter's and DnmcV3UpdateEvent. WorkStateToneVol keeps its last value.
        /// </summary>
        protected override void UpdateBleNetworkState(XDevBleNetworkState state, Error err)
        {
            base.UpdateBleNetworkState(state, err);

            if (!IsBleConnected())
            {
                Sens3Cfg = null;
                BlePairSummary = null;
                UpdateDnmcV3(0, null);
            }
        }

        /// <summary>
        /// The RSSI refresh interval works out to 1 × 60 × 60 × 1000 = 3,600,000 ms. Writes go out
        /// in 20-byte packs, and after an error the connector restarts after 100 ms.
        /// </summary>
        protected override XDevBleConnectorParam GenerateConnParam()
        {
            XDevBleConnectorParam p = base.GenerateConnParam();
            p.WriteApiTimeoutMs = 3000;
            p.SendPackSize = 20;
            p.HeartbeatIntMs = 60000;//60S

            p.DiscoveredRssi = -85;
            p.UpdateRssiApiTimeoutMs = 3000;
            p.UpdateRssiFirst = false;
            p.UpdateRssiIntMs = 1 * 60 * 60 * 1000;//1H

            p.ConnectTimeoutMs = 3000;
            p.ConnectStepTimeoutMs = 5000;

            p.GetServicesApiTimeoutMs = 3000;
            p.GetCharApiTimeoutMs = 3000;

            p.WorkApiInvokeIntMs = 300;
            p.ErrorRestart = true;
            p.ErrorRestartWaitMs = 100;
            return p;
        }

        /// <summary>
        /// The minimum and maximum name length both equal the generated name's length, so only
        /// names of exactly that length are compared. The accepted device states differ by
        /// platform, and only iOS includes Connecting.
        /// </summary>
        protected override IXDevBtLeFilter_T<XDevBtNameFilterParam> GenerateNameFilter()
        {
            string devBleName = GenerateBleGapName(GId);
            List<DeviceState> states = null;
            if (Device.RuntimePlatform == Device.iOS)
            {
                states = new List<DeviceState>()
                {
                    DeviceState.Connected,
                    DeviceState.Connecting,
                    DeviceState.Disconnected,
                    DeviceState.Limited
                };
            }
            else
            {
                states = new List<DeviceState>()
                {
                    DeviceState.Limited,
                    DeviceState.Disconnected,
                    DeviceState.Connected,//注：在iOS上端不了，因为iOS已发现过，不会再收到Discovered事件,见-端不了
                };
            }




            return new XDevBtNameFilter(Logger, new XDevBleNameComparision(devBleName, true, null, false, devBleName.Length, devBleName.Length, states));//暂时在iOS/android都用该规则
        }
        /// <summary>
        /// The three encoded requests are copied back to back into one array and sent with a single
        /// SendToBleConnector call. For example, if fast login is 10 bytes and each get request is
        /// 4 bytes, the volume request starts at offset 10, the Sens3 request at 14, and idx ends
        /// at 18, the array length. Replies arrive separately through the login, volume and Sens3
        /// handlers.
        /// </summary>
        protected override Error SendLoginReq()
        {
            var fl = GenerateFastLoginBinReq();

            byte[] workStateTone = DevU8SeqReq.ToBin((UInt16)(DevSaBwMsgId.GetWorkStateVolReq), DevU8SeqUtil.Seq);

            //配件属性
            byte[] reqGetCharacter = DevU8SeqReq.ToBin((UInt16)(DevSaBwMsgId.GetSens3CfgReq), DevU8SeqUtil.Seq);



            int idx = 0;
            byte[] batBin = new byte[fl.Length + workStateTone.Length + reqGetCharacter.Length];
            Array.Copy(fl, batBin, fl.Length);
            idx += fl.Length;

            //worktone
            Array.Copy(workStateTone, 0, batBin, idx, workStateTone.Length);
            idx += workStateTone.Length;

            Array.Copy(reqGetCharacter, 0, batBin, idx, reqGetCharacter.Length);
            idx += reqGetCharacter.Length;

            return SendToBleConnector(batBin);
        }

        protected override void HandleFastLoginRes(DevU8SeqS8RsltRes res)
        {
            base.HandleFastLoginRes(res);
        }
    }








    //DnmcV3
    public partial class XDevB2100 : XDevBasic, ISens3Module, IDevBleCtrlMod, DevMod.IWorkStateToneVolMod
    {

        /// <summary>
        /// On a negative result the timestamp is 0, but res.DnmcV3 is still stored and published.
        /// DnmcV3 can then be non-null while DnmcV3Tms is 0.
        /// </summary>
        protected override void HandleGetDnmc_V3_Res(DevSaBwGetDnmc_V3_Res res)
        {
            base.HandleGetDnmc_V3_Res(res);

            UpdateDnmcV3(res.Rslt < 0 ? 0 : TimeHelper.GetNowTimeStampInMs(),res.DnmcV3);
        }


        /// <summary>
        /// The base handler runs first; then the notified snapshot is stored with the current time.
        /// </summary>
        protected override void HandleDnmc_V3_Ntf(DevSaBwDnmc_V3_Ntf ntf)
        {
            base.HandleDnmc_V3_Ntf(ntf);
            UpdateDnmcV3(TimeHelper.GetNowTimeStampInMs(), ntf.DnmcV3);
        }
    }





    //Sens3Cfg
    public partial class XDevB2100 : XDevBasic, ISens3Module, IDevBleCtrlMod, DevMod.IWorkStateToneVolMod
    {
        /// <summary>
        /// A failure sets Sens3Cfg to null rather than keeping the last known configuration. Both
        /// paths raise DevCtrlSens3CfgUpdateEvent through the setter.
        /// </summary>
        protected override void HandleSetSens3CfgRes(DevSaBwSetSens3CfgRes res)
        {
            base.HandleSetSens3CfgRes(res);


            if (res.Rslt < 0)
            {
                Sens3Cfg = null;
                return;
            }

            Sens3Cfg = Sens3ConfigRule.ConvertToSens3Cfg(res.Cfg);
        }

        protected override void HandleGetSens3CfgRes(DevSaBwGetSens3CfgRes res)
        {
            base.HandleGetSens3CfgRes(res);


            if (res.Rslt < 0)
            {
                Sens3Cfg = null;
                return;
            }

            Sens3Cfg = Sens3ConfigRule.ConvertToSens3Cfg(res.Cfg);
        }
    }









    //BlePair
    public partial class XDevB2100 : XDevBasic, ISens3Module, IDevBleCtrlMod, DevMod.IWorkStateToneVolMod
    {
        protected BtPairSummary blePairSummary { get; set; }
        /// <summary>
        /// The setter raises BlePairSummaryUpdateEvent on every assignment, null included.
        /// </summary>
        public BtPairSummary BlePairSummary
        {
            get { return blePairSummary; }
            protected set
            {
                blePairSummary = value;
                if (BlePairSummaryUpdateEvent != null)
                {
                    BlePairSummaryUpdateEvent(this, new DevBtPairSummaryArgrs(GId,BlePairSummary));
                }
            }
        }

        public event EventHandler<SetBtPairRsltArgs> SetBlePairRsltEvent;
        public event EventHandler<GetBtPairedSummaryRsltArgs> GetBlePairedTotalRsltEvent;
        public event EventHandler<DelBtPairRsltArgs> DelBlePairRsltEvent;
        public event EventHandler<DevBtPairSummaryArgrs> BlePairSummaryUpdateEvent;



        /// <summary>
        /// This reply does not change cached state. It only forwards the result and the OpenSec
        /// value that the device echoed.
        /// </summary>
        protected override void HandleSetBlePairRes(DevSetBlePairRes res)
        {
            base.HandleSetBlePairRes(res);

            if (SetBlePairRsltEvent != null)
            {
                SetBlePairRsltEvent(this, new SetBtPairRsltArgs(GId, res.Rslt, res.Param.OpenSec));
            }
        }

        /// <summary>
        /// Any SelfPaired value above 0 counts as true. The summary is assigned before
        /// GetBlePairedTotalRsltEvent fires, so listeners get BlePairSummaryUpdateEvent first. The
        /// result event carries the raw response even when it failed.
        /// </summary>
        protected override void HandleGetBlePairSummaryRes(DevU8SeqS8RsltBtSummaryRes res)
        {
            base.HandleGetBlePairSummaryRes(res);
            if (res.Rslt < 0)
            {
                BlePairSummary = null;
            }
            else
            {
                BlePairSummary = new BtPairSummary(res.Summary.Capacity, res.Summary.PairedTotal, (res.Summary.SelfPaired > 0) ? true : false);
            }

            if (GetBlePairedTotalRsltEvent != null)
            {
                GetBlePairedTotalRsltEvent(this, new GetBtPairedSummaryRsltArgs(GId, res));
            }
        }


        /// <summary>
        /// Deletion replies refresh the summary the same way the get reply does. On failure the
        /// summary becomes null before DelBlePairRsltEvent fires.
        /// </summary>
        protected override void HandleDelBlePairedRes(DevU8SeqS8RsltBtSummaryRes res)
        {
            base.HandleDelBlePairedRes(res);
            if (res.Rslt < 0)
            {
                BlePairSummary = null;
            }
            else
            {
                BlePairSummary = new BtPairSummary(res.Summary.Capacity, res.Summary.PairedTotal, (res.Summary.SelfPaired > 0) ? true : false);
            }

            if (DelBlePairRsltEvent != null)
            {
                DelBlePairRsltEvent(this, new DelBtPairRsltArgs(GId, res));
            }
        }
    }
}
