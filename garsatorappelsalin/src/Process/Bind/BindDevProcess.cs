/*
 * Runs one device bind over BLE as a step machine. Start creates an XDevBleConnector whose state
 * events drive the public Step, and once the connector is connected one combined flash-id, owner
 * and basic-info request is sent. The basic-info reply checks the model and sends a masked key of
 * 16 id bytes plus 8 random token bytes. A successful reply to that key enters Save, and a
 * background task then passes the gathered data to SaveXDevCallback. Every ending other than
 * Dispose goes through ToComplete, which disposes the connector and raises Complete; Start,
 * Dispose, both handlers and the save task share one lock.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using ns.lib.common;
using ns.tellania.cmn.error;
using garsator.xdev.bt.Encrypt;
using garsator.xdev.bt.Filter;
using garsator.xdev.bt.Filter.Basic;
using garsator.xdev.bt.Connector;
using garsator.xdev.bt.Connector.Args;
using ns.protocol.xdev.sabw.res;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev;
using ns.protocol.xdev.common.res;
using Newtonsoft.Json;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.common.req;
using System.Threading.Tasks;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Data;

namespace garsator.app.elsalin.Process.Bind
{
    /// <summary>
    /// Holds the state of one bind run. StepChangedEvent reports each step change with its Error,
    /// and the Error that comes with the Complete step is the run's outcome.
    /// </summary>
    public class BindDevProcess:IDisposable
    {
        protected IMyLog Logger;
        protected IBleConnectorEncrypt BleConnEncryptSvc;
        /// <summary>
        /// Unmasks the device's basic-info payload and masks the bind key that is sent back to the
        /// device.
        /// </summary>
        protected IXDevTableEncrypt XDevTableMaskSvc;
        /// <summary>
        /// Created by Start and set back to null by ToComplete or Dispose, so it is null before a
        /// run starts and after the run ends.
        /// </summary>
        protected XDevBleConnector Connector;

        /// <summary>
        /// Changed only through EnterStep, which ignores a repeat of the current step.
        /// </summary>
        protected BindDevProcessStep _step;
        protected long _stepStTms;
        /// <summary>
        /// These hold reply data for the current run, and Start clears them so nothing carries over
        /// from an earlier run.
        /// </summary>
        protected DevBasicInfo? DevBscInfo;
        protected DevSaBwOwnerInfo? OwnerInfo;
        protected byte[] FlashUUID;
        /// <summary>
        /// Set by GenerateBindSecureKey and read later by the save task when it builds the
        /// BindDevResult.
        /// </summary>
        protected byte[] NewDevIdArr;
        protected byte[] CreateTokenArr;

        /// <summary>
        /// Called on a thread-pool task outside the lock. If it returns a non-success Error, the
        /// run ends with -44162 instead of success.
        /// </summary>
        protected Func<BindDevResult, Error> SaveXDevCallback;

        private bool _disposing;
        private bool _disposed;
        /// <summary>
        /// Set at the beginning of Dispose. Start refuses to run, and each handler returns early,
        /// while this flag or Disposed is true.
        /// </summary>
        public bool Disposing
        {
            get
            {
                return _disposing;
            }
        }
        public bool Disposed
        {
            get
            {
                return _disposed;
            }
        }

        public BindDevProcessStep Step
        {
            get
            {
                return _step;
            }
        }
        public long StepStTms
        {
            get
            {
                return _stepStTms;
            }
        }
        /// <summary>
        /// Raised synchronously from EnterStep, and every caller of EnterStep holds _lock, so a
        /// subscriber runs under the process lock.
        /// </summary>
        public event EventHandler<StepChangedArg> StepChangedEvent;


        /// <summary>
        /// Serializes Start, Dispose, both connector handlers and the locked parts of the save
        /// task. Monitor locks are re-entrant, so events raised on the same thread during
        /// Connector.Start do not deadlock.
        /// </summary>
        private readonly object _lock = new object();
        public BindDevProcess(IMyLog logger, IBleConnectorEncrypt bleConnEncryptSvc, Func<BindDevResult,Error> saveXDevCallback,IXDevTableEncrypt xdevTableMaskSvc)
        {
            Logger = logger;
            BleConnEncryptSvc = bleConnEncryptSvc;
            SaveXDevCallback = saveXDevCallback;
            XDevTableMaskSvc = xdevTableMaskSvc;
            _step = BindDevProcessStep.NotStart;
        }
        /// <summary>
        /// Returns a success Error once the connector has started; the bind result itself arrives
        /// later as the Complete step event. It fails at once if Dispose has begun.
        /// </summary>
        public Error Start()
        {
            Error err = new Error();

            lock (_lock)
            {
                if (Disposing || Disposed)
                {
                    err.No = -44167;
                    Logger.Debug($"{nameof(Disposing)}={Disposing}, {nameof(Disposed)}={Disposed}, can not start");
                    return err;
                }
                // Clears reply data from any earlier run before the new connector can deliver
                // messages.
                DevBscInfo = null;
                OwnerInfo = null;
                FlashUUID = null;
                NewDevIdArr = null;
                CreateTokenArr = null;
                EnterStep(BindDevProcessStep.Start, err);
                XDevBleAdvRecAllBindFilter filter = new XDevBleAdvRecAllBindFilter(Logger, BleConnEncryptSvc);

                XDevBleConnectorParam param = new XDevBleConnectorParam();
                var platform = Xamarin.Forms.DependencyService.Get<IPlatformService>();
                param.ScanWithServiceId = platform.IsBleScanWithServiceId();
                param.ScanMode = Plugin.BLE.Abstractions.Contracts.ScanMode.Balanced;
                // 100 * 1000 gives 100000 ms between RSSI updates.
                param.UpdateRssiIntMs = 100 * 1000;
                param.UpdateRssiFirst = false;
                param.WorkApiInvokeIntMs = 300;
                // On iOS the connect timeout is one second longer and each connect step is allowed
                // two seconds more than on other platforms: 5000/8000 ms against 4000/6000 ms.
                if ("iOS" == Xamarin.Forms.Device.RuntimePlatform)
                {
                    param.ConnectTimeoutMs = 5000;
                    param.ConnectStepTimeoutMs = 8000;
                }
                else
                {
                    param.ConnectTimeoutMs = 4000;
                    param.ConnectStepTimeoutMs = 6000;
                }
                
                param.ErrorRestart = false;
               

                // The handlers are attached before Connector.Start, so state changes raised while
                // the connector is starting still reach them.
                Connector = new XDevBleConnector(Logger);
                Connector.StateChangeEvent += HandleConnectorStateChangedEvent;
                Connector.RecMsgEvent += HandleConnectorRecMsgEvent;
                // On failure, ToComplete disposes the new connector and raises Complete with the
                // same error that this method returns.
                if (!Connector.Start(param, new List<IXDevBtLeFilter_T<IList<Plugin.BLE.Abstractions.AdvertisementRecord>>>() { filter }, null))
                {
                    Logger.Error("connector start failed");
                    err = new Error(-44193);
                    ToComplete(err);
                    return err;
                }
            }
            return err;
        }

        /// <summary>
        /// Does nothing when the step is unchanged, so no duplicate StepChangedEvent fires. The
        /// Error travels with the event.
        /// </summary>
        protected void EnterStep(BindDevProcessStep step, Error err)
        {
            if (step == Step)
            {
                Logger.Debug($"already in step:{step}");
                return;
            }
            Logger.Debug($"step {_step}->{step}");
            _step = step;
            if(null!=StepChangedEvent)
            {
                StepChangedEvent(this, new StepChangedArg(step, err));
            }
        }
        /// <summary>
        /// Ends a run. The handlers are unhooked before Dispose, so later connector events no
        /// longer reach this object, and then Complete is raised with err.
        /// </summary>
        protected void ToComplete(Error err)
        {
            if (null != Connector)
            {
                Connector.RecMsgEvent -= HandleConnectorRecMsgEvent;
                Connector.StateChangeEvent -= HandleConnectorStateChangedEvent;
                Connector.Dispose();
                Connector = null;
            }
            EnterStep(BindDevProcessStep.Complete, err);
        }
        protected  void HandleConnectorStateChangedEvent(object sender, StepChangeEventArgs e)
        {
            lock (_lock)
            {
                // From Save onward, connector state changes, including Disconnected, no longer end
                // the run, so the background save can finish.
                if (BindDevProcessStep.Save == this.Step)
                {
                    //保存后的状态变化不处理
                    return;
                }
                try
                {
                    if (Disposing || Disposed)
                    {
                        return;
                    }
                    // Connector steps up to OpeningIndicate map one-to-one onto process steps, and
                    // any connector step not listed here ends the run with -44167.
                    switch (e.CurrStep)
                    {
                        case XDevBleConnectorStep.Error:
                            ToComplete(new Error(-44192));
                            break;
                        case XDevBleConnectorStep.RetrievingDevice:
                            EnterStep(BindDevProcessStep.RetrievingDevice, new Error());
                            break;
                        case XDevBleConnectorStep.Connecting:
                            EnterStep(BindDevProcessStep.Connecting, new Error());
                            break;
                        case XDevBleConnectorStep.GettingServices:
                            EnterStep(BindDevProcessStep.GettingServices, new Error());
                            break;
                        case XDevBleConnectorStep.GettingChars:
                            EnterStep(BindDevProcessStep.GettingChars, new Error());
                            break;
                        case XDevBleConnectorStep.OpeningIndicate:
                            EnterStep(BindDevProcessStep.OpeningIndicate, new Error());
                            break;
                        // Connected starts the exchange: the process enters Binding and sends the
                        // combined info request, and the run ends if that send fails.
                        case XDevBleConnectorStep.Connected:
                            EnterStep(BindDevProcessStep.Binding, new Error());
                            var tErr = SendGetSomeInfoReq();
                            if(!tErr.IsSuccess())
                            {
                                ToComplete(tErr);
                            }
                            break;
                        // The connector's own error is passed through as the run's outcome, so a
                        // disconnect before Save ends the run.
                        case XDevBleConnectorStep.Disconnected:
                            ToComplete(e.Err);
                            break;
                        default:
                            ToComplete(new Error(-44167));
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while handling a state change ends the run with -999.
                    Logger.Error(ex);
                    ToComplete(new Error(-999));
                }
            }
        }

        protected void HandleConnectorRecMsgEvent(object sender, RecMsgEventArgs e)
        {
            lock (_lock)
            {
                try
                {
                    if (Disposing || Disposed)
                    {
                        return;
                    }

                    // A message event that has no message list is ignored.
                    if (null == e.MsgList)
                    {
                        return;
                    }
                    var msgList = e.MsgList;
                    // Messages are handled in list order. An exception in one of them stops the
                    // rest and ends the run through the catch below.
                    foreach (MsgInfo msgAny in msgList)
                    {
                        switch (msgAny.MsgId)
                        {
                            case ((int)DevSaBwMsgId.GetFlashIdRes):
                                // The message ID pairs with request GetFlashIdReq in SendGetSomeInfoReq.
                                // The cast throws if the payload type differs, and the catch below
                                // turns that into -999.
                                HandleGetFlashIdRes((DevSaBwGetFlashIdRes)msgAny.Msg);
                                break;
                            // Only this reply moves the bind forward; the flash-id and owner
                            // replies are just stored for the save task.
                            case ((int)MsgId.En.DevGetBasicInfoRes):
                                HandleGetDevBasicInfoRes((DevGetDevBasicInfoRes)msgAny.Msg);
                                break;
                            case ((int)DevSaBwMsgId.GetOwnerInfoRes):
                                HandleGetOwnerRes((DevSaBwGetOwnerRes)msgAny.Msg);
                                break;
                            case ((int)DevSaBwMsgId.SetBindInfoRes):
                                HandleSetBindInfoRes((DevU8SeqS8RsltRes)msgAny.Msg);
                                break;
                            // Message ids not listed here are logged and otherwise ignored.
                            default:
                                Logger.Debug($"rec msg:{msgAny.MsgId}/{msgAny.Msg.GetType()}");
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    ToComplete(new Error(-999));
                }
            }
        }

        /// <summary>
        /// Packs three request frames into one buffer in this order: flash id, owner info, basic
        /// info. The buffer goes out in a single Connector.Send, and each frame takes its sequence
        /// value from DevU8SeqUtil.Seq. Returns -44166 if the send fails.
        /// </summary>
        protected Error SendGetSomeInfoReq()
        {
            Logger?.Debug("send get basic and owner info req");
            byte[] fidGuidData = DevU8SeqReq.ToBin((UInt16)DevSaBwMsgId.GetFlashIdReq, DevU8SeqUtil.Seq);
            byte[] ownerReq = DevU8SeqReq.ToBin((UInt16)DevSaBwMsgId.GetOwnerInfoReq, DevU8SeqUtil.Seq);
            byte[] basicInfo = DevU8SeqReq.ToBin((UInt16)MsgId.En.DevGetBasicInfoReq, DevU8SeqUtil.Seq);
            // For example, if each frame were 6 bytes, the buffer would be 18 bytes, with the
            // flash-id frame at offset 0, the owner frame at 6 and the basic-info frame at 12.
            byte[] data = new byte[ownerReq.Length + basicInfo.Length+fidGuidData.Length];
            int sPos = 0;
            Array.Copy(fidGuidData, 0, data, sPos, fidGuidData.Length);
            sPos += fidGuidData.Length;
            Array.Copy(ownerReq, 0, data, sPos, ownerReq.Length);
            sPos += ownerReq.Length;
            Array.Copy(basicInfo, 0, data, sPos, basicInfo.Length);
            sPos += basicInfo.Length;
            if (!Connector.Send(data))
            {
                return new Error(-44166);
            }
            
            return new Error();
        }
        /// <summary>
        /// Sends the masked id-plus-token key from GenerateBindSecureKey, and the device answers
        /// with SetBindInfoRes.
        /// </summary>
        protected Error SendBindReq(byte[] enBindSecureKeyArr)
        {
            Logger?.Debug("send set bind req");
            byte[] sbiReqData = DevSaBwSetBindInfoReq.ToBin(DevU8SeqUtil.Seq, enBindSecureKeyArr);
            if (!Connector.Send(sbiReqData))
            {
                return new Error(-44166);
            }
            return new Error();
        }

        /// <summary>
        /// Tells the device the bind outcome as one parameter byte, 1 for true and 0 for false; the
        /// save task calls it with true.
        /// </summary>
        protected Error SendBindResultToDev(bool success)
        {
            Logger?.Debug($"send bind result {success} to dev");
            byte[] sbrReqData = DevU8SeqU8ParamReq.ToBin((UInt16)DevSaBwMsgId.InfoBindResultReq, DevU8SeqUtil.Seq,(byte)(success?1:0));
            if (!Connector.Send(sbrReqData))
            {
                return new Error(-44166);
            }
            return new Error();
        }

        /// <summary>
        /// A negative Rslt, a too-short unmasked payload or an unsupported model each end the run;
        /// otherwise the method builds the bind key and sends it. Every failure path calls
        /// ToComplete itself, so the message handler can drop the returned Error.
        /// </summary>
        protected Error HandleGetDevBasicInfoRes(DevGetDevBasicInfoRes res)
        {
            Error err = new Error();
            if (res.Rslt < 0)
            {
                Logger.Error($"get deivce basic info failed:{res.Rslt}");
                err.No = -44165;
                err.Desc = $"{res.Rslt}";
                ToComplete(err);
                return err;
            }
            // The unmasked bytes must cover the whole DevBasicInfo struct before BytesToStruct
            // reads them, and extra bytes are accepted.
            var deArr = XDevTableMaskSvc.Unmask(res.EnBasicInfoArr);
            if (deArr.Length < DevBasicInfo.GetByteLength())
            {
                Logger.Error($"decrypt dev basic info len {deArr.Length} < {DevBasicInfo.GetByteLength()}");
                err.No = -44164;
                ToComplete(err);
                return err;
            }
            DevBscInfo = (DevBasicInfo)Convertor.BytesToStruct(deArr, typeof(DevBasicInfo));
            Logger.Debug($"get dev basic info, {JsonConvert.SerializeObject(DevBscInfo).Replace("{","{{").Replace("}","}}")}");
            if(!Xamarin.Forms.DependencyService.Get<IApplicationService>().IsSupportDevice(DevBscInfo.Value.Model))
            {
                Logger.Error($"device model {DevBscInfo.Value.Model} not support by current version");
                err.No = (int)Err.ELSALIN_NONSUPPORT_DEVICE;
                ToComplete(err);
                return err;
            }

            //初步检查成功，发送绑定密钥给设备
            byte[] enBindInfo = null;
            err = GenerateBindSecureKey(out enBindInfo);
            if (!err.IsSuccess())
            {
                ToComplete(err);
                return err;
            }
            err=SendBindReq(enBindInfo);
            if(!err.IsSuccess())
            {
                ToComplete(err);
            }
            return err;
        }

        /// <summary>
        /// A negative Rslt is only logged and the run goes on, leaving OwnerInfo null, and the save
        /// task then reports customer code "0".
        /// </summary>
        protected Error HandleGetOwnerRes(DevSaBwGetOwnerRes res)
        {
            Error err = new Error();
            if (res.Rslt < 0)
            {
                Logger.Error($"get device owner info failed:{res.Rslt}");
                err.No = -44165;
                err.Desc = $"{res.Rslt}";
                return err;
            }
            OwnerInfo = res.Info;
            Logger?.Debug("get device owner info success");
            return err;
        }
        /// <summary>
        /// Stores the flash id and logs it as hex. As with the owner reply, a negative Rslt is only
        /// logged, and FlashUUID stays null in the BindDevResult.
        /// </summary>
        protected Error HandleGetFlashIdRes(DevSaBwGetFlashIdRes res)
        {
            Error err = new Error();
            if (res.Rslt < 0)
            {
                Logger.Error($"get falsh id failed:{res.Rslt}");
                err.No = -44165;
                err.Desc = $"{res.Rslt}";
                return err;
            }
            FlashUUID = res.IdArr;
            StringBuilder sb = new StringBuilder();
            sb.Append("get falsh id success: ");
            foreach(byte b in FlashUUID)
            {
                sb.Append($"{b:X2} ");
            }
            Logger?.Debug(sb.ToString());
            return err;
        }

        /// <summary>
        /// Folds a 16-byte id into 8 bytes: byte i is guidArr[i] XOR guidArr[i+8] XOR 90, for i
        /// from 0 to 7, so the input needs at least 16 bytes. For example, 0x12 and 0x34 with 90
        /// (0x5A) give 0x7C. An XOR of bytes stays within 0..255, so ToByte cannot overflow.
        /// </summary>
        protected byte[] GenerateTokenArrFromGuidArr(byte[] guidArr)
        {
            byte factor = 90;
            byte[] tokenArr = new byte[8];
            for(int i=0;i< tokenArr.Length;i++)
            {
                tokenArr[i] = System.Convert.ToByte(guidArr[i] ^ guidArr[8 + i] ^ factor);
            }
            return tokenArr;
        }
        /// <summary>
        /// Builds a 24-byte key, with bytes 0-15 holding the device id and bytes 16-23 a fresh
        /// random token, then masks it. A masked result longer than 26 bytes gives -44163.
        /// DevBscInfo must already be set, and the method leaves NewDevIdArr and CreateTokenArr for
        /// the save task.
        /// </summary>
        protected Error GenerateBindSecureKey(out byte[] enSecureKeyArr)
        {
            Error err = new Error();
            enSecureKeyArr = null;
            byte[] orgSecureKeyArr = new byte[16+8];
            bool idNotInited = true;
            // The id counts as unset when each of its first 16 bytes is 0x00 or 0xFF, for example
            // all 0xFF, all 0x00 or a mix such as 00 FF 00. Any other byte value means the
            // device's own id is kept.
            for (int i = 0; i < 16; i++)
            {
                if (255 != DevBscInfo.Value.Id[i] && 0!=DevBscInfo.Value.Id[i])
                {
                    idNotInited = false;
                    break;
                }
            }
            if (idNotInited)
            {
                //还未分配Id,需要生成一个
                var guid = Guid.NewGuid();
                Logger.Debug($"dev id not inited, generate one:{guid.ToString()}");
                // Guid.ToByteArray gives 16 bytes, and the save task turns them back into the same
                // Guid string with new Guid(NewDevIdArr).
                NewDevIdArr = guid.ToByteArray();
            }
            else
            {
                Logger.Debug($"org id inited");
                NewDevIdArr = DevBscInfo.Value.Id;
            }
            Array.Copy(NewDevIdArr, 0, orgSecureKeyArr, 0, 16);
            CreateTokenArr = new byte[8];
            // The token comes from a cryptographic random generator and reaches the BindDevResult
            // as TokenArr.
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(CreateTokenArr);
            }
            Array.Copy(CreateTokenArr, 0, orgSecureKeyArr, 16, CreateTokenArr.Length);
            enSecureKeyArr = XDevTableMaskSvc.Mask(orgSecureKeyArr);
            if (enSecureKeyArr.Length > 26)
            {
                Logger.Error($"encrypted bind secure key len {enSecureKeyArr.Length} > {26}");
                err.No = -44163;
                return err;
            }
            return err;
        }
        /// <summary>
        /// On a negative Rslt the run ends. On success the method enters Save and returns at once
        /// while the task finishes the bind. The returned Error does not reflect the save; that
        /// outcome arrives with the Complete step.
        /// </summary>
        protected virtual Error HandleSetBindInfoRes(DevU8SeqS8RsltRes res)
        {
            Error err = new Error();
            if (res.Rslt < 0)
            {
                Logger.Error($"set bind info res failed:{res.Rslt}");
                err.No = -44165;
                err.Desc = $"{res.Rslt}";
                ToComplete(err);
                return err;
            }
            Logger.Debug("set bind info success");
            EnterStep(BindDevProcessStep.Save, err);
            // This runs off the lock and off the message thread, so the 3 s delay does not block
            // incoming messages. Its connector use and step changes take the lock.
            Task.Run(async () =>
            {
                //检查通过，保存设备绑定结果
                //发送绑定成功信息告诉设备
                lock (_lock)
                {
                    if (Disposing || Disposed)
                    {
                        return;
                    }
                    // Whatever Send reports, the task goes on to the delay and the save.
                    SendBindResultToDev(true);
                }
                //同一时间让设备存储结果降低设备存储瓶颈
                await Task.Delay(3000);

                // new Guid on the 16 id bytes gives the GId string. When there is no OwnerInfo,
                // the customer code is "0".
                string gid = new Guid(NewDevIdArr).ToString();
                string customerId = OwnerInfo.HasValue ? $"{OwnerInfo.Value.CustomerId}" : "0";

                BindDevResult result = new BindDevResult(gid, DevBscInfo.Value.Model, DevBscInfo.Value.SwVer, customerId, CreateTokenArr, FlashUUID);
                // Dispose during the delay or during this call does not stop the save; it only
                // skips the step change below.
                err = SaveXDevCallback(result);
                lock (_lock)
                {
                    if (Disposing || Disposed)
                    {
                        return;
                    }
                    if (!err.IsSuccess())
                    {
                        ToComplete(new Error(-44162));
                    }
                    else
                    {
                        //保存成功,设备进入完成状态
                        Logger.Error($"Save success");
                        ToComplete(new Error());
                    }
                }
            });
            return err;
        }


        /// <summary>
        /// Sets Disposing first, so handlers and the save task stop acting, then unhooks and
        /// disposes the connector. Disposed is set even if that throws. Unlike ToComplete, it
        /// raises no Complete step.
        /// </summary>
        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposing || _disposed)
                {
                    return;
                }
                _disposing = true;
                try
                {
                    if (null != Connector)
                    {
                        Connector.RecMsgEvent -= HandleConnectorRecMsgEvent;
                        Connector.StateChangeEvent -= HandleConnectorStateChangedEvent;
                        Connector.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                finally
                {
                    Connector = null;
                    _disposed = true;
                }
            }
        }
    }

    /// <summary>
    /// The bind data handed to SaveXDevCallback. GId is the Guid string of the device id,
    /// CustomerCode is the owner's CustomerId or "0", and TokenArr holds the 8 random token bytes.
    /// FIdArr is the flash id, null when that reply failed or never arrived.
    /// </summary>
    public class BindDevResult
    {
        public string GId { get; set; }
        public ushort Model { get; set; }
        public byte SwVer { get; set; }
        public string CustomerCode { get; set; }
        public byte[] TokenArr { get; set; }
        public byte[] FIdArr { get; set; }
        public BindDevResult()
        {
        
        }
        public BindDevResult(string gid,ushort model, byte swVer,string customerCode, byte[] tokenArr, byte[] fidArr)
        {
            GId = gid;
            Model = model;
            SwVer = swVer;
            CustomerCode = customerCode;
            TokenArr = tokenArr;
            FIdArr = fidArr;
        }
    }
}
