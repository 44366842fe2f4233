/*
 * Represents one BLE device to the app. It owns an XDevBleConnector, turns the connector's step
 * changes into XDevBleNetworkState values, starts a login once the link is ready, and routes
 * received messages by id to their handlers. Outgoing requests are encoded by the protocol helpers
 * and pushed through SendToBleConnector. Several handlers cache the device's reply (vibration,
 * wheel-move, sif and lock-emotor info) with a load time and raise a matching event. Public start,
 * stop and send calls share the connector field and the network state with the connector callbacks
 * under objLock, and no send can succeed until StartBleConnect has created a connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ns.lib.common;
using Xamarin.Forms;

using garsator.app.elsalin.IService;

using garsator.app.elsalin.Service;
using garsator.xdev.bt.Beacon;
using garsator.xdev.bt.Connector;
using System.Collections;
using garsator.xdev.bt.Connector.Args;
using Plugin.BLE.Abstractions;
using garsator.xdev.bt.Filter.Basic;
using Plugin.BLE.Abstractions.Extensions;
using ns.tellania.cmn.error;
using garsator.app.elsalin.Data.Args;
using ns.protocol.xdev;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.common.res;
using ns.protocol.xdev.common.wave;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.vbrt;
using ns.protocol.xdev.sabw.whlmv;
using ns.protocol.xdev.sabw.sif;
using ns.protocol.xdev.sabw.emotor;
using ns.protocol.xdev.sabw.sens;
using ns.protocol.xdev.sabw.sens3;
using ns.protocol.xdev.sabw.wave;
using ns.protocol.xdev.sabw.mkey;
using ns.protocol.xdev.sabw.ntf;
using garsator.xdev.bt.Filter.Basic.Name;
using garsator.xdev.bt.Filter;
using garsator.app.elsalin.Data.Dev.DevMod.BootTime;
using garsator.app.elsalin.Data.Dev.DevMod.OSK;
using ns.protocol.xdev.sabw.res;
using garsator.app.elsalin.Data.Dev.DevMod.Nfc;
using garsator.app.elsalin.Data.Dev.DevMod.AutoLock;
using ns.tellania.xdevdata.fid;

namespace garsator.app.elsalin.Data.Dev
{
    /// <summary>
    /// Subclasses must implement SendLoginReq and may override the virtual handlers, filters,
    /// parameter ranges and connector parameters. Dispose only tears down the connector; it leaves
    /// the cached state and the event subscribers in place.
    /// </summary>
    public abstract class XDevBasic : IDisposable
    {        
        /// <summary>
        /// Used only as the bracketed tag in the SendAppKey log line; the other send methods write
        /// "[XD]" literally.
        /// </summary>
        protected const string ModName = "XD";
        protected IMyLog logger;
        public IMyLog Logger { get { return logger; } }

        /// <summary>
        /// Raised from UpdateName while objLock is held, so its handlers run inside that lock and
        /// should not block on work that needs the lock from another thread.
        /// </summary>
        public event EventHandler<XDevStaticInfoEventArgs> StaticInfoUpdateEvent;
        /// <summary>
        /// The four info events carry the GId and the cached value as it stands after the update,
        /// which is null once a failed read or a disconnect has cleared it.
        /// </summary>
        public event EventHandler<DevGIdTStruEventArgs<DevSaBwVbrtInfo>> VbrtInfoUpdateEvent;
        public event EventHandler<DevGIdTStruEventArgs<DevSaBwWhlMvInfo>> WhlMvInfoUpdateEvent;
        public event EventHandler<DevGIdTStruEventArgs<DevSaBwSifInfo>> SifInfoUpdateEvent;
        public event EventHandler<DevGIdTStruEventArgs<DevLockEmotorCdnInfo>> LockEmotorCdnInfoUpdateEvent;
        /// <summary>
        /// These four response events hand the decoded reply through unchanged, and they are raised
        /// for negative Rslt values as well as successful ones, so subscribers must check Rslt
        /// themselves.
        /// </summary>
        public event EventHandler<DevGIdTStruEventArgs<DevSaBwGetUserRCtlKeyRes>> GetUserRCtlKeyResEvent;
        public event EventHandler<DevGIdTStruEventArgs<DevU8SeqS8RsltU8ParamRes>> SetUserRCtlKeyResEvent;
        public event EventHandler<DevGIdTStruEventArgs<DevSaBwGetSLCtrlCfgRes>> GetSLCtrlCfgResEvent;
        public event EventHandler<DevGIdTStruEventArgs<DevSaBwGetFlashIdRes>> GetFlashIdResEvent;
        /// <summary>
        /// Raised only through RaiseXDevFIdUpdateEvent; the flash-id reply handler raises
        /// GetFlashIdResEvent instead.
        /// </summary>
        public event EventHandler<XDevFId> DevFIdInfoUpdateEvent;
        protected XDevLoginUtilService LoginSvc;

        /// <summary>
        /// Created in the constructor as a GnrBootTime bound to this device; ProcRecMsg passes each
        /// DevGetBootTimeRes to it.
        /// </summary>
        protected IBootTime bootTime { get; set; }
        public IBootTime BootTime { get { return bootTime; } }

        /// <summary>
        /// Stays null until a lock-emotor read succeeds and is set back to null by a failed read;
        /// unlike the vibration, wheel-move and sif caches, it is not cleared when the link drops.
        /// </summary>
        protected DevLockEmotorCdnInfo? devLockEmotorCdnInfo = null;

        /// <summary>
        /// Replaced by StartBleConnect and set to null by DestroyBleConnector. The message handler
        /// compares the event sender against this field, so events from a connector that has been
        /// replaced are dropped.
        /// </summary>
        protected XDevBleConnector bleConnector;

        /// <summary>
        /// Written only by UpdateBleNetworkState, together with the time of the change in
        /// milliseconds and the error that caused it.
        /// </summary>
        protected XDevBleNetworkState bleNetworkState;
        protected long bleNetworkStateStTms;
        /// <summary>
        /// Never null after the first state change, because UpdateBleNetworkState stores a new
        /// Error when it is passed null.
        /// </summary>
        protected Error bleNetworkStateErr;
        

        /// <summary>
        /// Guards bleConnector and the network and login state. C# lock is re-entrant on the same
        /// thread, so StartBleConnect can call DestroyBleConnector, which locks again, without
        /// deadlocking.
        /// </summary>
        protected object objLock = new object();

        /// <summary>
        /// These modules are not set in this class. While one is null, ProcRecMsg drops its get and
        /// set config replies through the ?. operator.
        /// </summary>
        protected IOSKMod oskMod { get; set; }
        public IOSKMod OSKMod { get { return oskMod; } }
        protected INfcMod nfcMod { get; set; }
        public INfcMod NfcMod { get { return nfcMod; } }
        protected IAutoLockMod autoLockMod { get; set; }
        public IAutoLockMod AutoLockMod { get { return autoLockMod; } }

        public event EventHandler<DevBleNetworkStateEventArgs> BleNetworkStateEvent;
        public event EventHandler<DevLoginEventArgs> DevLoginEvent;

        public event EventHandler<RssiEventArg> DevRssiUpdateEvent;

        public event EventHandler<DevSaBwOwnerInfo> DevOwnerInfoUpdateEvent;
        /// <summary>
        /// dev is assigned before LoginSvc is built because the service reads this.Dev. The
        /// constructor also depends on DataContext.Instance already holding its XDevTableMaskSvc.
        /// The shared flag is only stored and exposed through IsFromDevShare.
        /// </summary>
        public XDevBasic(IMyLog logger, ns.tellania.xdevdata.dev.XDev xd, bool shared = false)
        {
            this.logger = logger;
            this.dev = xd;
            _isFromDevShare = shared;
            bootTime = new GnrBootTime(logger, this);
            rssiPool = new XRssiPool(10);
            LoginSvc = new XDevLoginUtilService(DataContext.Instance.XDevTableMaskSvc, this.Dev);
        }
        

        /// <summary>
        /// The identity properties below read through dev, so each of them throws
        /// NullReferenceException if a null XDev was passed to the constructor.
        /// </summary>
        protected ns.tellania.xdevdata.dev.XDev dev { get; set; }
        public ns.tellania.xdevdata.dev.XDev Dev { get { return dev; } }
        public string OGId { get { return dev.OGId; } }
        public string GId { get { return dev.GId; } }
        public UInt16 Model { get { return dev.Model; } }
        public Byte SwVer { get { return dev.SwVer; } }
        public string Name { get { return dev.Name; } }
        bool _isFromDevShare { get; set; }
        public bool IsFromDevShare { get { return _isFromDevShare; } }
        string _imgAvator { get; set; }
        public string ImgAvator { get { return _imgAvator; } }

        /// <summary>
        /// Changes only the in-memory name and raises StaticInfoUpdateEvent with the GId and the
        /// new name; nothing is sent to the device.
        /// </summary>
        public void UpdateName(string name)
        {
            lock (objLock)
            {
                dev.Name = name;
                RaiseStaticInfoUpdateEvent();
            }
        }
        /// <summary>
        /// Like the other Raise methods, this does nothing when there are no subscribers and calls
        /// the handlers synchronously on the calling thread.
        /// </summary>
        protected void RaiseStaticInfoUpdateEvent()
        {
            if (StaticInfoUpdateEvent != null)
            {
                StaticInfoUpdateEvent(this, new XDevStaticInfoEventArgs(GId, Name));
            }
        }

        protected void RaiseVbrtInfoUpdateEvent()
        {
            if (this.VbrtInfoUpdateEvent != null)
            {
                this.VbrtInfoUpdateEvent(this,
                    new DevGIdTStruEventArgs<DevSaBwVbrtInfo>()
                    {
                        GId = this.GId
                        ,
                        Data = this.VbrtInfo
                    });
            }
        }
        /// <summary>
        /// A tms of 0 with null info is the cleared state used after a failed read and on
        /// disconnect. The event is raised on every call, even when the value has not changed.
        /// </summary>
        protected void UpdateVbrtInfo(long tms, DevSaBwVbrtInfo? info)
        {
            this.vbrtInfoLoadTms = tms;
            this.vbrtInfo = info;
            RaiseVbrtInfoUpdateEvent();
        }
        protected long vbrtInfoLoadTms { get; set; }
        public long VbrtInfoLoadTms { get { return vbrtInfoLoadTms; } }
        protected DevSaBwVbrtInfo? vbrtInfo { get; set; }
        public DevSaBwVbrtInfo? VbrtInfo { get { return this.vbrtInfo; } }
        /// <summary>
        /// A new range object is built on each get. Being virtual, it lets a model-specific
        /// subclass change the limits; the base allows levels 1 to 10, with a default of 1.
        /// </summary>
        public virtual VaRangeAlm_T<byte> ArmVbrtSensLvlParam
        {
            get
            {
                return new VaRangeAlm_T<Byte>()
                {
                    Min = 1,
                    Max = 10,
                    Default = 1,
                    LowAlm = 1,
                    HighAlm = 3
                };
            }
        }

        /// <summary>
        /// Public, unlike the other Raise methods, so code outside the class can re-broadcast the
        /// cached wheel-move value without a new read.
        /// </summary>
        public void RaiseWhlMvInfoUpdateEvent()
        {
            if (WhlMvInfoUpdateEvent != null)
            {
                WhlMvInfoUpdateEvent(
                    this,
                    new DevGIdTStruEventArgs<DevSaBwWhlMvInfo>()
                    {
                        GId = this.GId,
                        Data = this.WhlMvInfo
                    });
            }
        }
        protected void UpdateWhlMvInfo(long tms, DevSaBwWhlMvInfo? info)
        {
            this.whlMvInfoLoadTms = tms;
            this.whlMvInfo = info;
            RaiseWhlMvInfoUpdateEvent();
        }
        protected long whlMvInfoLoadTms { get; set; }
        public long WhlMvInfoLoadTms { get { return whlMvInfoLoadTms; } }
        protected DevSaBwWhlMvInfo? whlMvInfo { get; set; }
        public DevSaBwWhlMvInfo? WhlMvInfo { get { return whlMvInfo; } }
        /// <summary>
        /// The base range allows wheel-move levels 1 to 5, with a default of 2; it is rebuilt on
        /// every get.
        /// </summary>
        public virtual VaRangeAlm_T<byte> ArmWhlMvSensLvlParam
        {
            get
            {
                return new VaRangeAlm_T<Byte>()
                {
                    Min = 1, Max = 5, Default = 2, LowAlm = 2, HighAlm = 5
                };
            }
        }


        protected void RaiseSifInfoUpdateEvent()
        {
            if(SifInfoUpdateEvent != null)
            {
                SifInfoUpdateEvent(
                    this,
                    new DevGIdTStruEventArgs<DevSaBwSifInfo>()
                    {
                        GId = this.GId,
                        Data = this.SifInfo
                    });
            }
        }
        protected void UpdateSifInfo(long tms, DevSaBwSifInfo? sifInfo)
        {
            this.sifInfoLoadTms = tms;
            this.sifInfo = sifInfo;
            RaiseSifInfoUpdateEvent();
        }
        protected long sifInfoLoadTms { get; set; }
        public long SifInfoLoadTms { get { return sifInfoLoadTms; } }
        protected DevSaBwSifInfo? sifInfo { get; set; }
        public DevSaBwSifInfo? SifInfo { get { return sifInfo; } }
        /// <summary>
        /// Unlike the two sensitivity ranges, this one starts at 0; the volume runs from 0 to 30,
        /// with a default of 4.
        /// </summary>
        public virtual VaRangeAlm_T<byte> OverspeedAlarmVolParam
        {
            get
            {
                return new VaRangeAlm_T<byte>()
                {
                    Min = 0, Max = 30, Default = 4, LowAlm = 2, HighAlm = 30
                };
            }
        }

        protected void RaiseLockEmotorCdnInfoUpdateEvent()
        {
            if(LockEmotorCdnInfoUpdateEvent != null)
            {
                LockEmotorCdnInfoUpdateEvent(
                    this,
                    new DevGIdTStruEventArgs<DevLockEmotorCdnInfo>()
                    {
                        GId = GId,
                        Data = this.DevLockEmotorCdnInfo
                    });
            }
        }
        /// <summary>
        /// Stores the time and the condition and then raises the event, so handlers read the new
        /// value through DevLockEmotorCdnInfo.
        /// </summary>
        protected void UpdateLockEmotorCdnInfo(long tms, DevLockEmotorCdnInfo? info)
        {
            this.lockEmotorCdnInfoLoadTms = tms;
            this.devLockEmotorCdnInfo = info;
            RaiseLockEmotorCdnInfoUpdateEvent();
        }
        protected long lockEmotorCdnInfoLoadTms { get; set; } = 0;
        public long LockEmotorCdnInfoLoadTms { get { return lockEmotorCdnInfoLoadTms; } }
        public DevLockEmotorCdnInfo? DevLockEmotorCdnInfo { get { return devLockEmotorCdnInfo; } }

        /// <summary>
        /// Filled by HandleRssiUpdateEvent with one XRssiItem per RSSI report from the connector.
        /// </summary>
        protected XRssiPool rssiPool { get; set; }
        public XRssiPool RssiPool { get { return rssiPool; } }
        protected XDevBleConnector BleConnector { get { return bleConnector; } }
        public XDevBleNetworkState BleNetworkState { get { return bleNetworkState; } }
        public Int64 BleNetworkStateStTms { get { return bleNetworkStateStTms; } }
        public Error BleNetworkStateErr { get { return bleNetworkStateErr; }  }


        /// <summary>
        /// A value of 0 means no login has started on the current link. The ConnectorReady step
        /// logs in only while it is 0, and UpdateBleNetworkState sets it back to 0 whenever the
        /// state leaves the connected set.
        /// </summary>
        protected long startLoginTms { get; set; } = 0;
        public virtual long StartLoginTms { get { return startLoginTms; } }

        /// <summary>
        /// Set when a login reply succeeds and reset to 0 together with startLoginTms on
        /// disconnect.
        /// </summary>
        protected long loginedTms { get; set; } = 0;
        public virtual long LoginedTms { get { return loginedTms; } }

        /// <summary>
        /// The failure time and error are not reset on disconnect, so they keep describing the most
        /// recent failed login across reconnects.
        /// </summary>
        protected long lastLoginFailedTms { get; set; } = 0;
        public virtual long LastLoginFailedTms { get { return lastLoginFailedTms; } }

        protected Error lastLoginFailedErr { get; set; }
        public virtual Error LastLoginFailedErr { get { return lastLoginFailedErr; } }
        
        /// <summary>
        /// Called under objLock by HandleBleConnectorStepChangeEvent when the connector becomes
        /// ready and no login has started. The outcome is taken from the login reply handlers, not
        /// from the Error returned here.
        /// </summary>
        protected abstract Error SendLoginReq();

        #region basic
        /// <summary>
        /// Reports false when no connector exists, as well as when the connector is not set to
        /// restart after an error.
        /// </summary>
        public bool IsBleConnectorRestartAuto
        {
            get
            {
                var conn = BleConnector;
                if(conn == null)
                {
                    return false;
                }
                return conn.ConnectorParam.ErrorRestart;
            }
        }
        /// <summary>
        /// Does nothing when no connector exists. The interval is set on the current connector
        /// object only, and StartBleConnect replaces that object.
        /// </summary>
        public void SetBleConnectorUpdateRssiIntMs(int intMs)
        {
            var conn = BleConnector;
            if (conn != null)
            {
                conn.SetUpdataRssiIntMs(intMs);
            }
        }
        /// <summary>
        /// int.MaxValue stands for "no connector", so callers that compare intervals treat a
        /// missing connector as never updating.
        /// </summary>
        public int BleConnectUpdateRssiIntMs
        {
            get
            {
                XDevBleConnector conn = BleConnector;
                if (conn == null)
                {
                    return int.MaxValue;
                }
                return conn.UpdateRssiIntervalMs;
            }
        }
        /// <summary>
        /// Raises BleNetworkStateEvent and then, if the new state is outside the connected set,
        /// clears the login times and three of the info caches. Callers hold objLock.
        /// </summary>
        protected virtual void UpdateBleNetworkState(XDevBleNetworkState state,
            Error err)
        {
            // A repeated state returns here, so the time and error of the first entry into that
            // state are kept and no event is raised.
            if (this.BleNetworkState == state)
            {
                return;
            }
            Logger.Debug(string.Format("ble network state {0}->{1}",
                this.BleNetworkState,
                state));
            bleNetworkState = state;
            bleNetworkStateStTms = TimeHelper.GetNowTimeStampInMs();
            bleNetworkStateErr = (err == null) ? new Error() : err;
            if(BleNetworkStateEvent != null)
            {
                BleNetworkStateEvent(
                    this,
                    new DevBleNetworkStateEventArgs(
                        GId, 
                        bleNetworkState, 
                        bleNetworkStateErr));
            }

                // Runs after BleNetworkStateEvent, so listeners see the new state before the
                // caches are emptied. For example, Work to NetworkError zeroes both login times
                // and raises the sif, vibration and wheel-move events with null data.
                if(!IsBleConnected())
            {
                startLoginTms = 0;
                loginedTms = 0;
                UpdateSifInfo(0, null);
                UpdateVbrtInfo(0, null);
                UpdateWhlMvInfo(0, null);
            }
        }
        /// <summary>
        /// Counts six states as connected, from service discovery through Work. Any other state,
        /// such as Starting, Searching, Connecting, Stop or NetworkError, counts as disconnected
        /// and triggers the reset in UpdateBleNetworkState.
        /// </summary>
        protected virtual bool IsBleConnected()
        {
            return (XDevBleNetworkState.GettingService == BleNetworkState
                || XDevBleNetworkState.GettingChars == BleNetworkState
                || XDevBleNetworkState.OpenningIndicate == BleNetworkState
                || XDevBleNetworkState.BleConnectorReady == BleNetworkState
                || XDevBleNetworkState.Logining == BleNetworkState
                || XDevBleNetworkState.Work == BleNetworkState);
        }
        /// <summary>
        /// Raised synchronously while the caller holds objLock, since the login paths run inside
        /// the step and message handlers.
        /// </summary>
        protected void RaiseDevLoginEvent(DevLoginEventArgs e)
        {
            if(DevLoginEvent != null)
            {
                DevLoginEvent(this, e);
            }
        }

        /// <summary>
        /// Only ScanWithServiceId is filled in, taken from the platform service resolved through
        /// Xamarin.Forms DependencyService; every other field of the parameter object keeps its
        /// default.
        /// </summary>
        protected virtual XDevBleConnectorParam GenerateConnParam()
        {
            var pltSvc = DependencyService.Get<IPlatformService>();
            return new XDevBleConnectorParam()
            {
                ScanWithServiceId = pltSvc.IsBleScanWithServiceId(),
            };
        }

        /// <summary>
        /// Builds one filter from the 16 bytes of the GId GUID. Guid.ToByteArray stores the first
        /// three groups little-endian, so "00112233-4455-6677-8899-aabbccddeeff" becomes 33 22 11
        /// 00 55 44 77 66 88 99 aa bb cc dd ee ff. A GId that is not a GUID makes Guid.Parse throw
        /// FormatException.
        /// </summary>
        protected virtual IList<IXDevBtLeFilter_T<IList<AdvertisementRecord>>> GenerateAdvRecFilter()
        {
            var byteArr = Guid.Parse(this.GId).ToByteArray();
            var f = new XDevBleAdvRecAllConnFilter(
                this.Logger,
                DataContext.Instance.BleConnectorEncryptSvc,
                byteArr);

            return new List<IXDevBtLeFilter_T<IList<AdvertisementRecord>>>()
            {
                f
            };
        }

        /// <summary>
        /// The base class adds no name filter and passes null to the connector's Start; subclasses
        /// override this to filter by name.
        /// </summary>
        protected virtual IXDevBtLeFilter_T<XDevBtNameFilterParam> GenerateNameFilter()
        {
            return null;
        }
        /// <summary>
        /// Order matters: the old connector is torn down first, so only one connector ever feeds
        /// the handlers. The state then moves to Starting, which also clears the login times and
        /// caches, and a new connector is built and started. A filter-building exception leaves the
        /// device in Starting with no connector.
        /// </summary>
        public bool StartBleConnect()
        {
            lock (objLock)
            {
                DestroyBleConnector();
                UpdateBleNetworkState(XDevBleNetworkState.Starting, new Error());

                var advReqFilter = GenerateAdvRecFilter();
                var nameFilter = GenerateNameFilter();
                var conParam = GenerateConnParam();

                bleConnector = new XDevBleConnector(Logger);
                // Handlers are attached before Start, so step, message and RSSI events raised
                // during startup are not missed.
                bleConnector.RecMsgEvent += HandleBleConnectorRecMsgEvent;
                bleConnector.StateChangeEvent += HandleBleConnectorStepChangeEvent;
                bleConnector.DeviceRssiUpdateEvent += HandleRssiUpdateEvent;
                // Returns the connector's own start result; on false, the new connector stays
                // assigned and can still be stopped or replaced.
                return bleConnector.Start(conParam, advReqFilter, nameFilter);
            }
        }

        /// <summary>
        /// Moving to Stop counts as disconnected, so the login times and the vibration, wheel-move
        /// and sif caches are cleared as well.
        /// </summary>
        public void StopBleConnector()
        {
            lock (objLock)
            {
                DestroyBleConnector();
                UpdateBleNetworkState(XDevBleNetworkState.Stop, new Error());
            }
        }

        /// <summary>
        /// Detaches the handlers before Dispose, so events fired during disposal do not reach this
        /// device. The finally block nulls the field even if disposal throws; in that case the
        /// error is logged and returned as -999.
        /// </summary>
        protected Error DestroyBleConnector()
        {
            var error = new Error();
            lock (objLock)
            {
                try
                {
                    if (bleConnector != null)
                    {
                        bleConnector.RecMsgEvent -= HandleBleConnectorRecMsgEvent;
                        bleConnector.StateChangeEvent -= HandleBleConnectorStepChangeEvent;
                        bleConnector.DeviceRssiUpdateEvent -= HandleRssiUpdateEvent;
                        bleConnector.Dispose();
                    }
                }
                catch (Exception e)
                {
                    error.No = -999;
                    Logger.Error(e);
                }
                finally
                {
                    bleConnector = null;
                }
            }
            return error;
        }
        /// <summary>
        /// Runs on the connector's callback thread. A null list is logged and ignored, and messages
        /// are processed one by one while objLock is held.
        /// </summary>
        protected void HandleBleConnectorRecMsgEvent(object sender, RecMsgEventArgs e)
        {
            if (e.MsgList == null)
            {
                logger.Warn("dev:" + this.Name + "/" + this.GId + " rec ble connector rec msg event but count=0");
                return;
            }

            try
            {
                lock (objLock)
                {
                    // The sender is checked against the current connector so that messages still
                    // arriving from a destroyed connector are discarded.
                    if (sender != this.bleConnector)
                    {
                        logger.Error("dev:" + this.Name + "/" + this.GId + " rec ble connector rec msg event but sender!=ble connector");
                        return;
                    }

                    // The loop is inside the try, so an exception from one message is logged and
                    // the rest of that batch is skipped.
                    foreach (MsgInfo msg in e.MsgList)
                    {
                        ProcRecMsg(msg);
                    }
                }
            }
            catch(Exception exc)
            {
                logger.Error(exc);
            }
        }

        /// <summary>
        /// Each case casts msg.Msg to the reply type for its id, so a body of another type throws
        /// InvalidCastException, which the caller logs. Ids from MsgId.En and DevSaBwMsgId share
        /// one int switch, so their values must not collide, since C# rejects duplicate case
        /// labels.
        /// </summary>
        protected virtual void ProcRecMsg(MsgInfo msg)
        {
            switch(msg.MsgId)
            {
                case ((int)MsgId.En.DevNormalLoginRes):
                    HandleNormalLoginRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case ((int)MsgId.En.DevFastLoginRes):
                    HandleFastLoginRes((DevU8SeqS8RsltRes)msg.Msg);    
                    break;
                case ((int)MsgId.En.DevResetRes):
                    HandleResetRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SendKeyRes):
                    HandleSendAppKeyRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case ((int)MsgId.En.DevGetBootTimeRes):
                    // With no BootTime object the reply is dropped silently.
                    BootTime?.HandleGetBootTimeRes((DevGetBootTimeRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetDnmcRes):
                    HandleGetDnmcRes((DevSaBwGetDnmcRes)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.DnmcNtf):
                    HandleDnmcNtf((DevSaBwDnmcNtf)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetVbrtInfoRes):
                    HandleGetVbrtInfoRes((DevSaBwGetVbrtInfoRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetVbrtSensLvlRes):
                    HandleSetVbrtSensLvlRes((DevU8SeqS8RsltU8ParamRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetSifInfoRes):
                    HandleGetSifInfoRes((DevSaBwGetSifInfoRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetSifProtoRes):
                    HandleSetSifProtoRes((DevU8SeqS8RsltU8ParamRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetOverSpdVolRes):
                    HandleSetOverSpdVolRes((DevU8SeqS8RsltU8ParamRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetLockEmotorCdnRes):
                    HandleGetLockEmotorCdnRes((DevSaBwGetLockEmotorCdnRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetLockEmotorCdnRes):
                    HandleSetLockEmotorCdnRes((DevU8SeqS8RsltU8ParamRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetWhlMvInfoRes):
                    HandleGetWheelMoveInfoRes((DevSaBwGetWhlMvInfoRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetWhlMvSensLvlRes):
                    HandleSetWheelMoveSensLvlRes((DevU8SeqS8RsltU8ParamRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetSensLockCfgRes):
                    HandleSetSensLockCfgRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;

                case ((int)ns.protocol.xdev.MsgId.En.DevGetBasicInfoRes):
                    HandleGetBasicInfoRes((DevGetDevBasicInfoRes)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.GetOwnerInfoRes):
                    HandleGetOwnerInfoRes((DevSaBwGetOwnerRes)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.SendKeyWithSensLockCfgRes):
                    HandleSendKeyWithSensLockCfgRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.SendSequareFromEMotorLockRes):
                    HandleSendSequareWaveRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case ((int)MsgId.En.DevPlayXRawWaveRes):
                    HandleSendXRawWaveRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.GetDnmc_V2_Res):
                    HandleGetDnmc_V2_Res((DevSaBwGetDnmc_V2_Res)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.Dnmc_V2_Ntf):
                    HandleDnmc_V2_Ntf((DevSaBwDnmc_V2_Ntf)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.GetSens3CfgRes):
                    HandleGetSens3CfgRes((DevSaBwGetSens3CfgRes)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.SetSens3CfgRes):
                    HandleSetSens3CfgRes((DevSaBwSetSens3CfgRes)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.SetBlePairRes):
                    HandleSetBlePairRes((DevSetBlePairRes)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.GetBlePairSummaryRes):
                    HandleGetBlePairSummaryRes((DevU8SeqS8RsltBtSummaryRes)msg.Msg);
                    break;
                case((int)DevSaBwMsgId.DelBlePairedSummaryRes):
                    HandleDelBlePairedRes((DevU8SeqS8RsltBtSummaryRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetDnmc_V3_Res):
                    HandleGetDnmc_V3_Res((DevSaBwGetDnmc_V3_Res)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.Dnmc_V3_Ntf):
                    HandleDnmc_V3_Ntf((DevSaBwDnmc_V3_Ntf)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetWorkStateVolRes):
                    HandleGetWorkStateToneVolRes((DevSaBwSGWorkStateToneVolRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetWorkStateVolRes):
                    HandleSetWorkStateToneVolRes((DevSaBwSGWorkStateToneVolRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetBatEQEstCfgRes):
                    HandleGetBatEQEstConfigRes((DevSaBwGetBatEQEstConfigRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetBatEQEstCfgRes):
                    HandleSetBatEQEstConfigRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetSLCtrlCfgRes):
                    HandleGetSLCtrlConfigRes((DevSaBwGetSLCtrlCfgRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetSLCtrlCfgRes):
                    HandleSetSLCtrlConfigRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetBIndInfoV2Res):
                    HandleSetBindInfoV2Res((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.InfoBindResultRes):
                    HandleInfoBindResultRes((DevU8SeqS8RsltRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetUserRCtlKeyRes):
                    HandleGetUserRCtlKeyRes((DevSaBwGetUserRCtlKeyRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetUserRCtlKeyRes):
                    HandleSetUserRCtlKeyRes((DevU8SeqS8RsltU8ParamRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetFlashIdRes):
                    HandleGetFlashIdRes((DevSaBwGetFlashIdRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetBleRemoteDBXInfoRes):
                    HandleGetBleRemoteDBXInfoRes((DevSaBwGetBleRemoteDBXInfoRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetMKeyCfgRes):
                    HandleGetMkeyCfgRes((DevSaBwSGMKeyCfgRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetMKeyCfgRes):
                    HandleSetMKeyCfgRes((DevSaBwSGMKeyCfgRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetOSKCfgRes):
                    // The OSK, NFC and auto-lock replies go to their module objects and are
                    // dropped without a log entry while the module is null.
                    OSKMod?.HandleGetOSKCfgRes((DevSaBwSGOSKCfgRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetOSKCfgRes):
                    OSKMod?.HandleSetOSKCfgRes((DevSaBwSGOSKCfgRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetNfcCfgRes):
                    NfcMod?.HandleGetNfcCfgRes((DevSaBwSGNfcCfgRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetNfcCfgRes):
                    NfcMod?.HandleSetNfcCfgRes((DevSaBwSGNfcCfgRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.GetAutoLockCfgRes):
                    AutoLockMod?.HandleGetAutoLockCfgRes((DevSaBwSGAutoLockCfgRes)msg.Msg);
                    break;
                case ((int)DevSaBwMsgId.SetAutoLockCfgRes):
                    AutoLockMod?.HandleSetAutoLockCfgRes((DevSaBwSGAutoLockCfgRes)msg.Msg);
                    break;                
                default:
                    // These three ids are known but deliberately take no action; every other
                    // unknown id is logged at debug level with its body type.
                    if (msg.MsgId == ((int)MsgId.En.U8Seq) || msg.MsgId == ((int)DevSaBwMsgId.SaBwCtrlVef)
                                                           || msg.MsgId == ((int)DevSaBwMsgId.SaBwWDwLgReq))
                    {
                        // ignore
                    }
                    else
                    {
                        logger.Debug(string.Format("rec msg {0}/{1} has no handler",
                        msg.MsgId, msg.Msg.GetType()));
                    }
                    break;
            }
        }

        /// <summary>
        /// Each connector step maps one to one onto a network state, except ConnectorReady, which
        /// may also start the login. The whole mapping runs under objLock.
        /// </summary>
        protected virtual void HandleBleConnectorStepChangeEvent(object sender, StepChangeEventArgs e)
        {
            lock (objLock)
            {
                Logger.Debug(string.Format("rec ble connector step update event, {0}->{1}",
                        e.LastStep, e.CurrStep));
                switch (e.CurrStep)
                {
                    case XDevBleConnectorStep.Stop:
                        UpdateBleNetworkState(XDevBleNetworkState.Stop, e.Err);
                        break;
                    case XDevBleConnectorStep.Searching:
                        UpdateBleNetworkState(XDevBleNetworkState.Searching, e.Err);
                        break;
                    case XDevBleConnectorStep.Connecting:
                        UpdateBleNetworkState(XDevBleNetworkState.Connecting, e.Err);
                        break;
                    case XDevBleConnectorStep.DevGettingService:
                        UpdateBleNetworkState(XDevBleNetworkState.GettingService, e.Err);
                        break;
                    case XDevBleConnectorStep.DevGettingChars:
                        UpdateBleNetworkState(XDevBleNetworkState.GettingChars, e.Err);
                        break;
                    case XDevBleConnectorStep.DevOpenningIndicate:
                        UpdateBleNetworkState(XDevBleNetworkState.OpenningIndicate, e.Err);
                        break;
                    case XDevBleConnectorStep.ConnectorReady:
                        UpdateBleNetworkState(XDevBleNetworkState.BleConnectorReady, e.Err);
                        // Logs in only once per link. A second ready report while still connected
                        // finds a nonzero start time and does nothing, while any disconnected
                        // state resets the time so the next link logs in again.
                        if (this.StartLoginTms == 0)
                        {
                            startLoginTms = TimeHelper.GetNowTimeStampInMs();
                            this.SendLoginReq();
                            RaiseDevLoginEvent(new DevLoginEventArgs(
                                GId, LoginEventType.StartLogin,
                                StartLoginTms,
                                null));
                            // Logining is set after the StartLogin event, so listeners to that
                            // event still see BleConnectorReady as the state.
                            UpdateBleNetworkState(XDevBleNetworkState.Logining, new Error());
                        }
                        break;
                    case XDevBleConnectorStep.NetworkError:
                        UpdateBleNetworkState(XDevBleNetworkState.NetworkError, e.Err);
                        break;
                    default:
                        // Any step not listed is reported as NetworkError with code -44167, which
                        // also triggers the disconnect reset.
                        UpdateBleNetworkState(XDevBleNetworkState.NetworkError, 
                        new Error(-44167));
                        break;
                }
            }
        }
        /// <summary>
        /// Stores the reading in RssiPool before raising DevRssiUpdateEvent, so handlers already
        /// find it in the pool; no sender check is made here.
        /// </summary>
        protected void HandleRssiUpdateEvent(object sender, DeviceRssiEventArgs e)
        {
            lock(objLock)
            {
                this.RssiPool.Add(new XRssiItem(e.Rssi, e.UpdateRssiTms, e.GotStep));

                if(this.DevRssiUpdateEvent != null)
                {
                    this.DevRssiUpdateEvent(this, new RssiEventArg(GId, e.UpdateRssiTms, e.Rssi));
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns -44197 when no connector exists and -44166 when the connector's Send returns
        /// false; otherwise it returns an Error left as constructed.
        /// </summary>
        public Error SendToBleConnector(Byte[] binMsg)
        {
            var error = new Error();
            lock (objLock)
            {
                if (bleConnector == null)
                {
                    error.No = -44197;
                    return error;
                }

                // The send runs inside the lock, so the connector cannot be destroyed by another
                // thread in the middle of it.
                if (bleConnector.Send(binMsg) == false)
                {
                    error.No = -44166;
                    return error;
                }
            }
            return error;
        }

        /// <summary>
        /// Reads DevU8SeqUtil.Seq on every access; the send methods that take no seq parameter use
        /// this value, while others take the seq from their caller.
        /// </summary>
        public byte Seq { get { return DevU8SeqUtil.Seq; } }

        #region sabw_basic
        protected virtual void HandleGetBasicInfoRes(DevGetDevBasicInfoRes res)
        {
            logger?.Debug(string.Format("dev:{0}/{1} rec get basic info res, seq/rslt:{2}/{3}",
                this.Name, this.GId,
                res.Seq, res.Rslt));
        }
        /// <summary>
        /// The manufacturer and customer ids are logged even for a failed reply, but
        /// DevOwnerInfoUpdateEvent is raised only when Rslt is 0 or more.
        /// </summary>
        protected virtual void HandleGetOwnerInfoRes(DevSaBwGetOwnerRes res)
        {
            logger?.Debug("dev:" + this.Name + "/" + this.GId + " rec get owner res, "
                + string.Format("seq/rslt:{0}/{1}, ",
                res.Seq, res.Rslt)
                + string.Format("manualfacture/customer:{0}/{1}",
                res.Info.ManualfactureId, res.Info.CustomerId));
            
            if(this.DevOwnerInfoUpdateEvent != null
                && res.Rslt >= 0)
            {
                this.DevOwnerInfoUpdateEvent(this, res.Info);
            }
        }
        /// <summary>
        /// The reply arrives later through HandleResetRes, which only logs it; the returned Error
        /// covers only the local send.
        /// </summary>
        public Error SendResetReq()
        {
            var binMsg = DevU8SeqReq.ToBin(
                (UInt16)(MsgId.En.DevResetReq),
                DevU8SeqUtil.Seq);
            logger.Debug("[XD]Send reset");
            return this.SendToBleConnector(binMsg);
        }
        protected virtual void HandleResetRes(DevU8SeqS8RsltRes res)
        {
            logger.Debug(string.Format("dev:{0}/{1} rec reset res, seq/rslt:{2}/{3}",
                this.Name, this.GId,
                res.Seq, res.Rslt));
        }

        /// <summary>
        /// The key enum is cast to a single byte and sent with one parameter byte; the reply is
        /// only logged.
        /// </summary>
        public virtual Error SendAppKey(DevSaBwAppKeyDef key, byte param)
        {
            var binMsg = DevSaBwSendKeyReq.ToBin(
                DevU8SeqUtil.Seq,
                (Byte)key, param);
            logger.Debug(string.Format("[{0}]Send app key {1}", ModName, key));
            return this.SendToBleConnector(binMsg);
        }
        protected virtual void HandleSendAppKeyRes(DevU8SeqS8RsltRes res)
        {
            logger.Debug(string.Format("dev:{0}/{1} rec send app key res,seq/rslt:{2}/{3}",
                this.Name, this.GId,
                res.Seq, res.Rslt));
        }
        /// <summary>
        /// The JSON braces are doubled, which is the escape for a literal brace in .NET composite
        /// format strings; the other JSON log lines do the same.
        /// </summary>
        protected virtual void HandleSendKeyWithSensLockCfgRes(DevU8SeqS8RsltRes res)
        {
            logger?.Debug("HandleSendKeyWithSensLockCfgRes, res:\r\n"
                + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }
        /// <summary>
        /// The key from GetEncryptLoginSecureKey is wrapped with the current sequence number into a
        /// DevLoginReq frame.
        /// </summary>
        protected byte[] GenerateNormalLoginBinReq()
        {
            var secureKey = GetEncryptLoginSecureKey();

            return DevLoginReq.ToBin(DevU8SeqUtil.Seq, secureKey);
        }

        /// <summary>
        /// Sends on the bleConnector field directly rather than through SendToBleConnector, but
        /// returns the same -44166 code when Send returns false.
        /// </summary>
        protected Error SendNormalLoginReq()
        {
            var error = new Error();
            var binMsg = GenerateNormalLoginBinReq();
            if (bleConnector.Send(binMsg) == false)
            {
                logger.Error("send normal login bin msg failed");
                error.No = -44166;
                return error;
            }
            return error;
        }

        protected byte[] GenerateFastLoginBinReq()
        {
            var secureKey = GetEncryptFastLoginSecureKey();            
            return DevFastLoginReq.ToBin(DevU8SeqUtil.Seq, secureKey);
        }

        /// <summary>
        /// The fast-login counterpart of SendNormalLoginReq, built on the 8-byte XOR key instead of
        /// the 24-byte key.
        /// </summary>
        protected Error SendFastLoginReq()
        {
            var error = new Error();
            var binMsg = GenerateFastLoginBinReq();
            if (bleConnector.Send(binMsg) == false)
            {
                logger.Error("send fast login bin msg failed");
                error.No = -44166;
                return error;
            }
            return error;
        }
        /// <summary>
        /// The buffer holds the 16 GId bytes followed by the first 8 token bytes, 24 in total,
        /// before masking. A token with fewer than 8 bytes makes Array.Copy throw
        /// ArgumentException.
        /// </summary>
        protected byte[] GetEncryptLoginSecureKey()
        {
            byte[] srcKey = new byte[8 + 16];   // uid + token

            byte[] guidArr = Guid.Parse(this.GId).ToByteArray();
            Array.Copy(guidArr, 0, srcKey, 0, guidArr.Length);

            Array.Copy(this.Dev.Ext.TokenArr.ToArray(), 0, srcKey, guidArr.Length, 8);

            return DataContext.Instance.XDevTableMaskSvc.Mask(srcKey);
        }

        /// <summary>
        /// Each of the 8 key bytes is a GId byte XOR the token byte at the same index; for example,
        /// 0x12 ^ 0x34 gives 0x26. The XOR of two bytes always fits in a byte, so Convert.ToByte
        /// cannot overflow. A token shorter than 8 bytes throws when indexed.
        /// </summary>
        protected byte[] GetEncryptFastLoginSecureKey()
        {
            byte[] srcKey = new byte[8];

            byte[] guidArr = Guid.Parse(this.GId).ToByteArray();
            for (int i = 0; i < 8; ++i)
            {
                srcKey[i] = Convert.ToByte(guidArr[i] ^ this.Dev.Ext.TokenArr[i]);
            }

            return DataContext.Instance.XDevTableMaskSvc.Mask(srcKey);
        }
        /// <summary>
        /// A negative Rslt is a failure: it records the time, wraps the code in error -44160, moves
        /// to NetworkError and then raises LoginFailed. Zero or more moves to Work and raises
        /// LoginSuccess.
        /// </summary>
        protected virtual void HandleNormalLoginRes(DevU8SeqS8RsltRes res)
        {
            if (res.Rslt < 0)
            {
                logger.Error(string.Format("dev:{0}/{1} normal login rslt:{2}",
                    this.Name, this.GId,
                    res.Rslt));
                lastLoginFailedTms = TimeHelper.GetNowTimeStampInMs();
                lastLoginFailedErr = new Error(-44160, res.Rslt.ToString());
                // NetworkError lies outside the connected set, so this also resets startLoginTms
                // and clears the caches, and the next ConnectorReady step starts a fresh login.
                UpdateBleNetworkState(XDevBleNetworkState.NetworkError, LastLoginFailedErr);
                RaiseDevLoginEvent(new DevLoginEventArgs(
                    GId, LoginEventType.LoginFailed,
                    lastLoginFailedTms, 
                    LastLoginFailedErr));

            }
            else
            {
                logger.Debug(string.Format("dev:{0}/{1} normal login rslt:{2}",
                    this.Name, this.GId,
                    res.Rslt));

                loginedTms = TimeHelper.GetNowTimeStampInMs();
                UpdateBleNetworkState(XDevBleNetworkState.Work, new Error());
                RaiseDevLoginEvent(new DevLoginEventArgs(
                    GId,
                    LoginEventType.LoginSuccess,
                    LoginedTms,
                    null));     
            }            
        }

        /// <summary>
        /// Same outcome handling as the normal login; HandleSetBindInfoV2Res also routes its reply
        /// here.
        /// </summary>
        protected virtual void HandleFastLoginRes(DevU8SeqS8RsltRes res)
        {
            if (res.Rslt < 0)
            {
                logger.Error(string.Format("dev:{0}/{1} fast login rslt:{2}",
                    this.Name, this.GId,
                    res.Rslt));

                lastLoginFailedTms = TimeHelper.GetNowTimeStampInMs();
                lastLoginFailedErr = new Error(-44160, res.Rslt.ToString());
                UpdateBleNetworkState(XDevBleNetworkState.NetworkError, LastLoginFailedErr);
                RaiseDevLoginEvent(new DevLoginEventArgs(
                    GId, LoginEventType.LoginFailed,
                    lastLoginFailedTms,
                    LastLoginFailedErr));
            }
            else
            {
                logger.Debug(string.Format("dev:{0}/{1} fast login rslt:{2}",
                    this.Name, this.GId,
                    res.Rslt));

                loginedTms = TimeHelper.GetNowTimeStampInMs();
                UpdateBleNetworkState(XDevBleNetworkState.Work, new Error());
                RaiseDevLoginEvent(new DevLoginEventArgs(
                    GId,
                    LoginEventType.LoginSuccess,
                    LoginedTms,
                    null));
            }
        }
        #endregion

        #region sabw_restore
        /// <summary>
        /// The dynamic-data replies and notifications of all three versions are only logged in the
        /// base class; subclasses override the handlers to use them.
        /// </summary>
        public Error SendGetDnmcReq()
        {
            var uReqMsg = DevU8SeqReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.GetDnmcReq),
                DevU8SeqUtil.Seq);
            logger.Debug("[XD]Send get dnmc req");
            return this.SendToBleConnector(uReqMsg);
        }
        protected virtual void HandleGetDnmcRes(DevSaBwGetDnmcRes res)
        {
            logger.Debug("HandleGetDnmcRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        protected virtual void HandleDnmcNtf(DevSaBwDnmcNtf ntf)
        {
            logger.Debug("HandleDnmcNtf, ntf:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(ntf).Replace("{", "{{").Replace("}", "}}"));
        }

        public Error SendGetDnmc_V2_Req()
        {
            var uReqMsg = DevU8SeqReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.GetDnmc_V2_Req),
                DevU8SeqUtil.Seq);
            logger.Debug("[XD]Send get dnmc v2");
            return this.SendToBleConnector(uReqMsg);
        }
        protected virtual void HandleGetDnmc_V2_Res(DevSaBwGetDnmc_V2_Res res)
        {
            logger.Debug("HandleGetDnmc_V2_Res, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        protected virtual void HandleDnmc_V2_Ntf(DevSaBwDnmc_V2_Ntf ntf)
        {
            logger.Debug("HandleDnmc_V2_Ntf, ntf:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(ntf).Replace("{", "{{").Replace("}", "}}"));
        }
        public Error SendGetDnmc_V3_Req()
        {
            var uReqMsg = DevU8SeqReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.GetDnmc_V3_Req),
                DevU8SeqUtil.Seq);
            logger.Debug("[XD]Send get dnmc v3");
            return this.SendToBleConnector(uReqMsg);
        }
        protected virtual void HandleGetDnmc_V3_Res(DevSaBwGetDnmc_V3_Res res)
        {
            logger.Debug("HandleGetDnmc_V3_Res, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        protected virtual void HandleDnmc_V3_Ntf(DevSaBwDnmc_V3_Ntf ntf)
        {
            logger.Debug("HandleDnmc_V3_Ntf, ntf:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(ntf).Replace("{", "{{").Replace("}", "}}"));
        }
        #endregion

        #region sabw_vbrt
        public Error SendGetVbrtInfoReq()
        {
            var uReqMsg = DevU8SeqReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.GetVbrtInfoReq),
                DevU8SeqUtil.Seq);
            logger.Debug("[XD]Send get vbrt info req");
            return this.SendToBleConnector(uReqMsg);
        }
        /// <summary>
        /// A negative Rslt clears the cache with time 0 and null info, so subscribers see the same
        /// empty state as after a disconnect.
        /// </summary>
        protected virtual void HandleGetVbrtInfoRes(DevSaBwGetVbrtInfoRes res)
        {
            if (res.Rslt >= 0)
            {
                logger.Debug("get " + this.GId + "/" + this.Name + " vbrt info success");
                // A successful read records the current time, as the sif and lock-emotor reads do.
                UpdateVbrtInfo(TimeHelper.GetNowTimeStampInMs(), res.Info);
            }
            else
            {
                logger.Error(string.Format("get {0}/{1} vbrt info failed {2}",
                    this.GId, this.Name,
                    res.Rslt));
                UpdateVbrtInfo(0, null);
            }
        }

        public Error SendSetVbrtSensLvlReq(byte lvl)
        {
            var uReqMsg = DevU8SeqU8ParamReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.SetVbrtSensLvlReq),
                DevU8SeqUtil.Seq,
                lvl);
            logger.Debug("[XD]Send set vbrt lvl req");
            return this.SendToBleConnector(uReqMsg);
        }
        /// <summary>
        /// On success, the level echoed by the device is written into the cached info and stamped
        /// with the current time. Without a cached value nothing is stored and no event is raised;
        /// a failure is only logged.
        /// </summary>
        protected virtual void HandleSetVbrtSensLvlRes(DevU8SeqS8RsltU8ParamRes res)
        {
            if (res.Rslt >= 0)
            {
                logger.Debug(string.Format("set {0}/{1} vbrt sens success, lvl:{2}",
                    GId, Name, res.Param));
                if (this.VbrtInfo != null)
                {
                    // VbrtInfo is a nullable struct, so Value returns a copy; the edited copy has
                    // to be written back through UpdateVbrtInfo.
                    var v = this.VbrtInfo.Value;
                    v.Lvl = res.Param;

                    UpdateVbrtInfo(
                        TimeHelper.GetNowTimeStampInMs(),
                        v);
                }
            }
            else
            {
                logger.Error(string.Format("set {0}/{1} vbrt sens failed {2}",
                    GId, Name,
                    res.Rslt));
            }
        }

        #endregion

        #region sabw_sif
        public Error SendGetSifInfoReq()
        {
            var uReqMsg = DevU8SeqReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.GetSifInfoReq),
                DevU8SeqUtil.Seq);
            logger.Debug("[XD]Send get sif info req");
            return this.SendToBleConnector(uReqMsg);
        }
        protected virtual void HandleGetSifInfoRes(DevSaBwGetSifInfoRes res)
        {
            if (res.Rslt >= 0)
            {
                logger.Debug("get " + this.GId + "/" + this.Name + " sif info success");
                UpdateSifInfo(TimeHelper.GetNowTimeStampInMs(), res.Info);
            }
            else
            {
                logger.Error(string.Format("get {0}/{1} sif info failed {2}",
                    this.GId, this.Name,
                    res.Rslt));
                UpdateSifInfo(0, null);
            }
        }

        public Error SendSetOverSpdVolReq(byte vol)
        {
            var uReqMsg = DevU8SeqU8ParamReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.SetOverSpdVolReq),
                DevU8SeqUtil.Seq,
                vol);
            logger.Debug("[XD]Send set spd vol req");
            return this.SendToBleConnector(uReqMsg);
        }
        /// <summary>
        /// On success, the echoed volume is written into a copy of the cached sif info. Without a
        /// cached value, or on failure, the cache is left unchanged.
        /// </summary>
        protected virtual void HandleSetOverSpdVolRes(DevU8SeqS8RsltU8ParamRes res)
        {
            if (res.Rslt >= 0)
            {
                logger.Debug(string.Format("set {0}/{1} over speed vol success, vol:{2}",
                    GId, Name, res.Param));
                if (this.SifInfo != null)
                {
                    var v = this.SifInfo.Value;
                    v.OverSpdVol = res.Param;

                    this.sifInfo = v;

                    // Passing the existing SifInfoLoadTms keeps the time of the last full read,
                    // whereas the vibration set stamps the current time.
                    UpdateSifInfo(this.SifInfoLoadTms,
                        this.SifInfo);
                }
            }
            else
            {
                logger.Error(string.Format("set {0}/{1} over speed vol failed {2}",
                    GId, Name,
                    res.Rslt));
            }
        }

        public Error SendSetSifProtoReq(byte proto)
        {
            var uReqMsg = DevU8SeqU8ParamReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.SetSifProtoReq),
                DevU8SeqUtil.Seq,
                proto);
            logger.Debug("[XD]Send set sif proto req");
            return this.SendToBleConnector(uReqMsg);
        }
        /// <summary>
        /// Same pattern as the over-speed volume: the echoed protocol byte replaces SifProto in the
        /// cached copy, and the load time is kept.
        /// </summary>
        protected virtual void HandleSetSifProtoRes(DevU8SeqS8RsltU8ParamRes res)
        {
            if (res.Rslt >= 0)
            {
                logger.Debug(string.Format("set {0}/{1} sif proto success, proto:{2}",
                    GId, Name, res.Param));
                if (this.SifInfo != null)
                {
                    var v = this.SifInfo.Value;
                    v.SifProto = res.Param;

                    this.sifInfo = v;

                    UpdateSifInfo(this.SifInfoLoadTms,
                        this.SifInfo);
                }
            }
            else
            {
                logger.Error(string.Format("set {0}/{1} sif proto failed {2}",
                    GId, Name,
                    res.Rslt));
            }
        }

        #endregion

        #region lock_emotor_cdn
        public Error SendGetLockEmotorCdnReq()
        {
            var uReqMsg = DevU8SeqReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.GetLockEmotorCdnReq),
                DevU8SeqUtil.Seq);
            logger.Debug("[XD]Send get lock emotor cdn req");
            return this.SendToBleConnector(uReqMsg);
        }

        /// <summary>
        /// A negative Rslt clears the cache; otherwise the condition from the reply is stored with
        /// the current time, which also raises the update event.
        /// </summary>
        protected virtual void HandleGetLockEmotorCdnRes(DevSaBwGetLockEmotorCdnRes res)
        {
            logger?.Debug("HandleGetLockEmotorCdnRes, res:\r\n"
                + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
            if (res.Rslt < 0)
            {
                UpdateLockEmotorCdnInfo(0, null);
            }
            else
            {
                UpdateLockEmotorCdnInfo(TimeHelper.GetNowTimeStampInMs(), res.Cdn);
            }
        }
        
        public Error SendSetLockEmotorCdnReq(byte cdn)
        {
            var uReqMsg = DevU8SeqU8ParamReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.SetLockEmotorCdnReq),
                DevU8SeqUtil.Seq,
                cdn);
            logger.Debug("[XD]Send set lock emotor cdn req");
            return this.SendToBleConnector(uReqMsg);
        }

        protected virtual void HandleSetLockEmotorCdnRes(DevU8SeqS8RsltU8ParamRes res)
        {
            logger?.Debug("HandleSetLockEmotorCdnRes, res:\r\n"
                + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
            // A condition the device took is stored, as the vibration set does.
            if (res.Rslt >= 0 && this.DevLockEmotorCdnInfo != null)
            {
                // CurrCdn takes the value echoed in the reply, not the value that was requested.
                var v = this.DevLockEmotorCdnInfo.Value;
                v.CurrCdn = res.Param;
                UpdateLockEmotorCdnInfo(TimeHelper.GetNowTimeStampInMs(), v);
            }
        }
        #endregion

        #region get_whl_mv_info
        public Error SendGetWheelMoveInfoReq()
        {
            var uReqMsg = DevU8SeqReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.GetWhlMvInfoReq),
                DevU8SeqUtil.Seq);
            logger.Debug("[XD]Send get whl mv sens lvl req");
            return this.SendToBleConnector(uReqMsg);
        }

        /// <summary>
        /// A negative Rslt clears the wheel-move cache with time 0 and null info, which raises
        /// WhlMvInfoUpdateEvent.
        /// </summary>
        protected virtual void HandleGetWheelMoveInfoRes(DevSaBwGetWhlMvInfoRes res)
        {
            logger?.Debug("HandleGetWheelMoveInfoRes, res:\r\n"
                + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
            if (res.Rslt < 0)
            {
                UpdateWhlMvInfo(0, null);
            }
            else
            {
                UpdateWhlMvInfo(1, res.Info);                
            }
        }

        public Error SendSetWheelMoveSensLvlReq(byte lvl)
        {
            var uReqMsg = DevU8SeqU8ParamReq.ToBin(
                (UInt16)(ns.protocol.xdev.sabw.DevSaBwMsgId.SetWhlMvSensLvlReq),
                DevU8SeqUtil.Seq,
                lvl);
            logger.Debug("[XD]Send set whl mv sens lvl req");
            return this.SendToBleConnector(uReqMsg);
        }

        /// <summary>
        /// The reply's Rslt is not inspected; a fresh wheel-move read is requested in every case,
        /// and that read's reply updates the cache.
        /// </summary>
        protected virtual void HandleSetWheelMoveSensLvlRes(DevU8SeqS8RsltU8ParamRes res)
        {
            logger?.Debug("HandleSetWheelMoveSensLvlRes, res:\r\n"
                + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));

            // reload
            SendGetWheelMoveInfoReq();
        }

        #endregion

        #region send_sens_lock_cfg
        /// <summary>
        /// Unlike the ToBin-based senders, this builds the request struct with Encode and
        /// serializes it with Convertor.StructToBytes, so the struct can also be logged as JSON
        /// first.
        /// </summary>
        public Error SendSetSensLockCfgReq(DevSaBwSensLockCfg cfg)
        {
            DevSaBwSetSensLockCfgReq req = DevSaBwSetSensLockCfgReq.Encode(
                DevU8SeqUtil.Seq,
                cfg);

            logger.Debug("send control way sens lock:\r\n  "
                + Newtonsoft.Json.JsonConvert.SerializeObject(req).Replace("{", "{{").Replace("}", "}}"));
            return this.SendToBleConnector(
                Convertor.StructToBytes(req));
        }

        /// <summary>
        /// Only logs the outcome; no cached state depends on the sensitivity lock config.
        /// </summary>
        protected virtual void HandleSetSensLockCfgRes(DevU8SeqS8RsltRes res)
        {
            if(res.Rslt >= 0)
            {
                logger.Debug("set sens lock cfg res success");
            }
            else
            {
                logger.Error("set sens lock cfg failed " + res.Rslt.ToString());
            }
        }
        #endregion

        #region sens3_cfg
        /// <summary>
        /// Sens3 set and get replies are only logged in the base class.
        /// </summary>
        public Error SendSetSens3CfgReq(DevSaBwSens3Cfg cfg)
        {
            DevSaBwSetSens3CfgReq req = DevSaBwSetSens3CfgReq.Encode(
                DevU8SeqUtil.Seq,
                cfg);

            logger?.Debug("send set sens3 cfg req:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(req).Replace("{", "{{").Replace("}", "}}"));
            return this.SendToBleConnector(
                Convertor.StructToBytes(req));
        }
        protected virtual void HandleSetSens3CfgRes(DevSaBwSetSens3CfgRes res)
        {
            logger?.Debug("HandleSetSens3CfgRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        public Error SendGetSens3CfgReq()
        {
            DevU8SeqReq req = DevU8SeqReq.Encode(
                (UInt16)DevSaBwMsgId.GetSens3CfgReq,
                DevU8SeqUtil.Seq);

            logger?.Debug("send get sens3 cfg req:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(req).Replace("{", "{{").Replace("}", "}}"));
            return this.SendToBleConnector(
                Convertor.StructToBytes(req));
        }

        protected virtual void HandleGetSens3CfgRes(DevSaBwGetSens3CfgRes res)
        {
            logger?.Debug("HandleGetSens3CfgRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        #endregion
        #region sabw_ble_pair
        /// <summary>
        /// Uses the caller's sequence number instead of DevU8SeqUtil.Seq, and sends devReqPair as a
        /// 1 or 0 byte.
        /// </summary>
        public Error SendSetBlePairReq(byte seq, byte kptEnSec, bool devReqPair)
        {
            var req = DevSetBtPairReq.Encode(
                (UInt16)DevSaBwMsgId.SetBlePairReq,
                seq,
                kptEnSec,
                devReqPair ? (byte)1 : (byte)0
                );
            return SendToBleConnector(Convertor.StructToBytes(req));
        }
        protected virtual void HandleSetBlePairRes(DevSetBlePairRes res)
        {
            logger?.Debug("HandleSetBlePairRes, res:\r\n  " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        public Error SendGetBlePairSummaryReq()
        {
            var req = DevU8SeqReq.Encode(
                (ushort)DevSaBwMsgId.GetBlePairSummaryReq,
                DevU8SeqUtil.Seq);
            return SendToBleConnector(Convertor.StructToBytes(req));
        }
        protected virtual void HandleGetBlePairSummaryRes(DevU8SeqS8RsltBtSummaryRes res)
        {
            logger?.Debug("HandleGetBlePairSummaryRes, res:\r\n  " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        /// <summary>
        /// The delete type enum is cast to a single parameter byte, and the caller supplies the
        /// sequence number.
        /// </summary>
        public Error SendDelBlePairReq(byte seq, ns.protocol.xdev.common.bt.DevDelBtPairType type)
        {
            var req = DevU8SeqU8ParamReq.Encode(
                (ushort)DevSaBwMsgId.DelBlePairedReq,
                seq,
                (byte)type
                );
            return SendToBleConnector(Convertor.StructToBytes(req));
        }
        protected virtual void HandleDelBlePairedRes(DevU8SeqS8RsltBtSummaryRes res)
        {
            logger?.Debug("HandleDelBlePairedRes, res:\r\n  " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        #endregion

        #region sabw_tone_vol
        /// <summary>
        /// The get request uses this.Seq, while the set request below takes its sequence number
        /// from the caller.
        /// </summary>
        public Error SendGetWorkStateToneVolReq()
        {
            var binMsg = DevU8SeqReq.ToBin(
                (UInt16)DevSaBwMsgId.GetWorkStateVolReq,
                this.Seq);
            return this.SendToBleConnector(binMsg);
        }
        protected virtual void HandleGetWorkStateToneVolRes(DevSaBwSGWorkStateToneVolRes res)
        {
            logger?.Debug("HandleGetWorkStateToneVolRes, res:\r\n  " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        public Error SendSetWorkStateToneVolReq(byte seq, DevSaBwWorkStateToneVol vol)
        {
            var binMsg = DevSaBwSetWorkStateToneVolReq.ToBin(seq, vol);
            return this.SendToBleConnector(binMsg);
        }
        protected virtual void HandleSetWorkStateToneVolRes(DevSaBwSGWorkStateToneVolRes res)
        {
            logger?.Debug("HandleSetWorkStateToneVolRes, res:\r\n  " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }
        #endregion

        #region bind_info
        /// <summary>
        /// Sends the bind outcome as a single byte, 1 for success and 0 for failure.
        /// </summary>
        public Error SendInfoBindResultReq(bool success)
        {
            var binMsg = DevU8SeqU8ParamReq.ToBin((UInt16)DevSaBwMsgId.InfoBindResultReq, 
                Seq,
                success ? (Byte)1 : (Byte)0);
            return this.SendToBleConnector(binMsg);
        }
        protected virtual void HandleInfoBindResultRes(DevU8SeqS8RsltRes res)
        {
            logger?.Debug("HandleInfoBindResultRes, res:\r\n  " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }
        #endregion

        #region bind_info_v2
        /// <summary>
        /// The key, the fid summary and the XOR array are passed to the encoder unchanged;
        /// GenerateBindSecureKey builds a key of the kind this request carries.
        /// </summary>
        public Error SendBindInfoV2Req(byte seq, byte[] secureKeyArr, UInt32 fIdSummary, byte[] fIdXorArr)
        {
            byte[] binMsg = DevSaBwSetBindInfoV2Req.ToBin(seq, secureKeyArr, fIdSummary, fIdXorArr);
            return SendToBleConnector(binMsg);
        }
        protected virtual void HandleSetBindInfoV2Res(DevU8SeqS8RsltRes res)
        {
            logger?.Debug("HandleSetBindInfoV2Res, req:\r\n " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
            // Sent instead of the fast login (XDevB2110.SendLoginReq), so its reply ends the login.
            HandleFastLoginRes(res);
        }
        #endregion

        #region bat_eq
        /// <summary>
        /// The battery estimate config uses two 16-bit values, the sample interval in milliseconds
        /// and the number of sample points.
        /// </summary>
        public Error SendGetBatEQEstConfigReq()
        {
            var binMsg = DevU8SeqReq.ToBin((UInt16)DevSaBwMsgId.GetBatEQEstCfgReq, Seq);
            return SendToBleConnector(binMsg);
        }
        protected virtual void HandleGetBatEQEstConfigRes(DevSaBwGetBatEQEstConfigRes res)
        {
            logger?.Debug("HandleGetBatEQEstConfigRes, res:\r\n " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }
        public Error SendSetBatEQEstConfigReq(UInt16 samIntMs, UInt16 samPts)
        {
            var binMsg = DevSaBwSetBatEQEstConfigReq.ToBin(Seq, samIntMs, samPts);
            return SendToBleConnector(binMsg);
        }
        /// <summary>
        /// Public, unlike the other reply handlers, so code outside the class can call it directly.
        /// </summary>
        public virtual void HandleSetBatEQEstConfigRes(DevU8SeqS8RsltRes res)
        {
            logger?.Debug("HandleSetBatEQEstConfigRes, res:\r\n " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }
        #endregion

        #region sl_ctrl
        public Error SendGetSLCtrlConfigReq()
        {
            var binMsg = DevU8SeqReq.ToBin((UInt16)DevSaBwMsgId.GetSLCtrlCfgReq, Seq);
            return SendToBleConnector(binMsg);
        }
        /// <summary>
        /// Raises GetSLCtrlCfgResEvent with the whole reply, whatever its Rslt.
        /// </summary>
        protected virtual void HandleGetSLCtrlConfigRes(DevSaBwGetSLCtrlCfgRes res)
        {
            logger?.Debug("HandleGetSLCtrlConfigRes, res:\r\n " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
            GetSLCtrlCfgResEvent?.Invoke(this, new DevGIdTStruEventArgs<DevSaBwGetSLCtrlCfgRes>() { GId = GId, Data = res });
        }
        public Error SendSetSLCtrlConfigReq(UInt16 openMs)
        {
            var binMsg = DevSaBwSetSLCtrlCfgReq.ToBin(Seq, openMs);
            return SendToBleConnector(binMsg);
        }
        protected virtual void HandleSetSLCtrlConfigRes(DevU8SeqS8RsltRes res)
        {
            logger?.Debug("HandleSetSLCtrlConfigRes, res:\r\n " + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }
        #endregion

        #region sabw_device_wave
        /// <summary>
        /// Both wave senders use the shared Seq, and their replies are only logged.
        /// </summary>
        public Error SendXRawWaveReq(byte type, UInt32 rptTms, DevXRawWaveInfo info)
        {
            var binMsg = DevPlayXRawWaveReq.ToBin(Seq, type, rptTms, info);
            return SendToBleConnector(binMsg);
        }
        protected virtual void HandleSendXRawWaveRes(DevU8SeqS8RsltRes res)
        {
            logger?.Debug("HandleSendXRawWaveRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        public Error SendSequareWaveReq(DevSaBwSequareInfo waveInfo)
        {
            byte[] binMsg = DevSaBwSendSequareReq.ToBin(Seq, waveInfo);
            return SendToBleConnector(binMsg);
        }

        protected virtual void HandleSendSequareWaveRes(DevU8SeqS8RsltRes res)
        {
            logger?.Debug("HandleSendSequareWaveRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }
        #endregion

        /// <summary>
        /// Only logs the reply; this class has no matching request method.
        /// </summary>
        protected virtual void HandleGetBleRemoteDBXInfoRes(DevSaBwGetBleRemoteDBXInfoRes res)
        {
            logger?.Debug("HandleGetBleRemoteDBXInfoRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }

        #region user_r_ctl_key
        /// <summary>
        /// The caller supplies the sequence number.
        /// </summary>
        public Error SendGetUserRctlKeyReq(byte seq)
        {
            var binMsg = DevU8SeqReq.ToBin((UInt16)DevSaBwMsgId.GetUserRCtlKeyReq, seq);
            return this.SendToBleConnector(binMsg);
        }
        /// <summary>
        /// Not virtual, so subclasses cannot replace it; it always logs and raises
        /// GetUserRCtlKeyResEvent.
        /// </summary>
        protected void HandleGetUserRCtlKeyRes(DevSaBwGetUserRCtlKeyRes res)
        {
            logger?.Debug("HandleGetUserRCtlKeyRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
            if(GetUserRCtlKeyResEvent != null)
            {
                GetUserRCtlKeyResEvent(this, new DevGIdTStruEventArgs<DevSaBwGetUserRCtlKeyRes>()
                {
                    GId = GId,
                    Data = res
                });
            }
        }
        
        public Error SendSetUserRCtlKeyReq(
            byte seq,
            byte index,
            ns.protocol.xdev.rctl.DevRCtlHL3COneSetKey setKey)
        {
            var binMsg = DevSaBwSetUserRCtlKeyReq.ToBin(seq, index, setKey);
            return this.SendToBleConnector(binMsg);
        }
        /// <summary>
        /// Not virtual; it raises SetUserRCtlKeyResEvent whatever the Rslt, and the echoed
        /// parameter is left for subscribers to read.
        /// </summary>
        protected void HandleSetUserRCtlKeyRes(DevU8SeqS8RsltU8ParamRes res)
        {
            logger?.Debug("HandleSetUserRCtlKeyRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
            if(SetUserRCtlKeyResEvent != null)
            {
                SetUserRCtlKeyResEvent(this, new DevGIdTStruEventArgs<DevU8SeqS8RsltU8ParamRes>()
                {
                    GId = GId,
                    Data = res
                });
            }
        }
        #endregion

        #region flash_id
        /// <summary>
        /// Raises DevFIdInfoUpdateEvent with the XDevFId given by the caller; it does nothing when
        /// there are no subscribers.
        /// </summary>
        protected virtual void RaiseXDevFIdUpdateEvent(XDevFId dFId)
        {
            if(this.DevFIdInfoUpdateEvent != null)
            {
                this.DevFIdInfoUpdateEvent(this, dFId);
            }
        }
        public Error SendGetFlashIdReq(byte seq)
        {
            var binMsg = DevU8SeqReq.ToBin(
                (UInt16)DevSaBwMsgId.GetFlashIdReq,
                seq);
            logger?.Debug("SendGetFlashIdReq");
            return this.SendToBleConnector(binMsg);
        }
        /// <summary>
        /// The event is raised before the result check, so subscribers also receive failed replies.
        /// </summary>
        protected virtual void HandleGetFlashIdRes(DevSaBwGetFlashIdRes res)
        {
            logger?.Debug("HandleGetFlashIdRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
            GetFlashIdResEvent?.Invoke(this, new DevGIdTStruEventArgs<DevSaBwGetFlashIdRes>() { GId = GId, Data = res });
            if (res.Rslt >= 0)
            {
                // The flash id is logged as space-separated two-digit hex bytes.
                // DevFIdInfoUpdateEvent is not raised from here.
                System.Text.StringBuilder strb = new System.Text.StringBuilder();
                strb.Append("\r\n\r\nfalsh id:");
                foreach (var c in res.IdArr)
                {
                    // Each byte is written as two uppercase hex digits and a space; for example,
                    // 10 becomes "0A ".
                    strb.Append(String.Format("{0:X2} ", c));
                }
                strb.Append("\r\n");
                logger?.Debug(strb.ToString());
            }
        }
        #endregion

        #region sabw_app_key
        /// <summary>
        /// The multi-key config replies are only logged in the base class.
        /// </summary>
        public Error SendGetMkeyCfgReq()
        {
            var binMsg = DevU8SeqReq.ToBin(
                (UInt16)DevSaBwMsgId.GetMKeyCfgReq,
                Seq);
            return SendToBleConnector(binMsg);
        }
        protected virtual void HandleGetMkeyCfgRes(DevSaBwSGMKeyCfgRes res)
        {
            logger?.Debug("HandleGetMkeyCfgRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }
        public Error SendSetMKeyCfgReq(DevSaBwMKeyCfg cfg)
        {
            var binMsg = DevSaBwSetMKeyCfgReq.ToBin(
                Seq,
                cfg);
            return SendToBleConnector(binMsg);
        }
        protected virtual void HandleSetMKeyCfgRes(DevSaBwSGMKeyCfgRes res)
        {
            logger?.Debug("HandleSetMKeyCfgRes, res:\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));
        }
        #endregion

        /// <summary>
        /// Builds 16 GId bytes followed by the whole token and masks them. A token longer than 8
        /// bytes makes Array.Copy throw ArgumentException, since only 8 slots follow the GId.
        /// </summary>
        protected Error GenerateBindSecureKey(ref byte[] enSecureKeyArr)
        {
            Error error = new Error();
            enSecureKeyArr = null;

            byte[] srcUidTokenArr = new byte[16 + 8];   // uid + token
                                                        //fill source
            Array.Copy(Guid.Parse(this.GId).ToByteArray(), 0, srcUidTokenArr, 0, 16);
            Array.Copy(this.Dev.Ext.TokenArr.ToArray(), 0, srcUidTokenArr, 16, this.Dev.Ext.TokenArr.ToArray().Length);

            enSecureKeyArr = DataContext.Instance.XDevTableMaskSvc.Mask(srcUidTokenArr);
            // A masked key of 27 bytes or more is rejected with -44163, although enSecureKeyArr
            // still holds that key, so callers must check the error before using it.
            if (enSecureKeyArr.Length > 26)
            {
                logger.Error(string.Format("encrypted bind secure key len {0} > {1}",
                    enSecureKeyArr.Length, 26));
                error.No = -44163;
                return error;
            }
            return error;
        }
        /// <summary>
        /// Releases only the connector through DestroyBleConnector and discards its error. The
        /// network state is not changed, so no state event or cache clearing happens here.
        /// </summary>
        public void Dispose()
        {
            DestroyBleConnector();
        }
    }
}
