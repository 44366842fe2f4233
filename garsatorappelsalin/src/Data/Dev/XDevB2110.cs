/*
 * Models a B2110-family BLE device that logs in one of two ways: with a fast login, or with a
 * masked bind request once the device's flash id is known. The flash id moves in a loop. After
 * fast login, the device is asked for its flash id if the cache holds no legal entry. The reply is
 * uploaded to the server, and the server's record is cached. The next advertisement filter build
 * then adds a connection filter keyed on that id. When the cached entry is illegal, a server fetch
 * runs in the background instead. Battery voltages are scaled from raw values in DnmcV3.
 */
using Newtonsoft.Json;

using ns.tellania.cmn;
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.fid;
using ns.lib.common;

using Plugin.BLE.Abstractions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using ns.garsator.global.def;

using garsator.app.elsalin.Data.Dev.DevMod.AutoLock;
using garsator.app.elsalin.Data.Dev.DevMod.Bat;
using garsator.app.elsalin.Data.Dev.DevMod.OSK;
using garsator.app.elsalin.IService;
using garsator.xdev.bt.Filter.Basic;
using garsator.xdev.bt.Filter.Basic.AdvRec;

using Xamarin.Forms;

using garsator.app.elsalin.Data.Dev.DevMod.Nfc;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev
{
    public class XDevB2110 : XDevB2100, DevMod.Bat.IBatMod
    {
        /// <summary>
        /// Non-null while this instance's server fetch of the flash id runs. It is set before
        /// Task.Run and cleared in the task's finally block, so repeated filter builds start at
        /// most one fetch per instance at a time.
        /// </summary>
        protected CancellationTokenSource GetXDevFIdTaskToken;
        /// <summary>
        /// Static, so every device object shares it. While one flash id upload is pending, flash id
        /// replies from any device are not uploaded.
        /// </summary>
        static protected CancellationTokenSource NotifyFlashIdTokenSrc;
        //---------------------------------
        public XDevB2110(IMyLog logger, XDev xd, bool shared = false) : base(logger, xd, shared)
        {

        }

        //---------------------------------
        public virtual uint? BatVoltageInMv
        {
            get
            {
                // Returns null until DnmcV3 holds a value.
                if (!DnmcV3.HasValue)
                {
                    return null;
                }
                // The multiplications come before the division so integer division loses the
                // least. For example, raw 100 gives 100*76*3000 = 22,800,000, then /1023 = 22287,
                // then +650 = 22937. Raw 1023 gives 228650, and its product of 233,244,000 still
                // fits in uint.
                return Convert.ToUInt32(dnmcV3.Value.InputVolRtAdVa) * 76U * 3000 / 1023 + 650;
            }
        }
        //---------------------------------
        public uint? EQEstVoltageInMv
        {
            get
            {
                if (!DnmcV3.HasValue)
                {
                    return null;
                }

                // Uses the same scale and offset as BatVoltageInMv, applied to InputBatEQEstAdVa
                // instead.
                return Convert.ToUInt32(dnmcV3.Value.InputBatEQEstAdVa) * 76U * 3000 / 1023 + 650;
            }
        }
        //------------------------------
        public override IList<byte> GetSupportCloseAct()
        {
            // A new list is returned on each call, holding the OksFire and OksMvFire close actions
            // as byte values.
            return new List<byte> { (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksFire), (byte)(ns.protocol.xdev.sabw.sens3.DevSaBwSens3CloseAct.OksMvFire) };
        }
        //------------------------------
        protected bool SupportFidRecover()
        {
            // && binds tighter than ||, so B2110 and B2220 need software version 18 or higher,
            // while B3100 and B3200 qualify at any version. Any other Model returns false.
            if (Model == XDevAppModelDef.B2110 && SwVer >= 18 || Model == XDevAppModelDef.B2220 && SwVer >= 18 || Model == XDevAppModelDef.B3100 || Model == XDevAppModelDef.B3200)
            {
                return true;
            }
            return false;
        }
        //-----------------------------------
        protected override IList<IXDevBtLeFilter_T<IList<AdvertisementRecord>>> GenerateAdvRecFilter()
        {
            // Starts from the base filters and only appends to them. Without flash id support the
            // list comes back unchanged.
            var rslt = base.GenerateAdvRecFilter();

            if (SupportFidRecover())
            {
                var fid = DataContext.Instance.DevInfoMng.DevFIdCache.Get(GId);
                // A legal cached flash id lets the connector match advertisements that carry the
                // manufacturer id, the connection pack flag and this id.
                if (XDevFId.IsLegal(fid))
                {
                    Logger?.Debug($"generate adv rec filter, dev fid legal, create filter");
                    var f = new XDevBleAdvRecConnFilter(this.Logger, DataContext.Instance.BleConnectorEncryptSvc, new()
                    {
                        ManualfactureId = ns.protocol.xdev.sabw.ble.DevSaBwBleConst.ManafactureId,
                        PackFlag = ns.protocol.xdev.sabw.ble.DevSaBwBleConst.ConnFidPackFlg,
                        IdArr = fid.FIdArr.ToArray(),
                    });
                    rslt.Add(f);
                }
                else
                {
                    // Drops the illegal entry so later lookups miss instead of reusing it. This
                    // build returns no flash id filter, and a fetched id only takes effect in a
                    // later call.
                    DataContext.Instance.DevInfoMng.DevFIdCache.Remove(GId);
                    // The token field is non-null while a fetch runs, so no second fetch is
                    // started for this instance.
                    if (null == this.GetXDevFIdTaskToken)
                    {
                        Logger?.Error($"generate adv rec filter, dev fid ilegal, no fetch task, create task to fetch");

                        // The 30 s timeout token is passed only to Task.Run. That stops the task
                        // from starting if the token is already cancelled, but it does not
                        // interrupt the awaited server call.
                        this.GetXDevFIdTaskToken = new CancellationTokenSource(30 * 1000);

                        Task.Run(async () =>
                        {
                            try
                            {
                                Logger?.Debug($"start get dev {this.GId} fid info");

                                await Task.Delay(100);

                                var xgetfidReq = new UserDevGIdReq(DataContext.Instance.GetXUserGId(), this.GId);
                                var xgetfidRes = await DataContext.Instance.NetHostSite.XDevDataSvc.GetXDevFIdByDevGIdAsync(xgetfidReq);
                                // A negative C marks a failed server call. The finally block still
                                // clears the token, so a later filter build can retry.
                                if (xgetfidRes.C < 0)
                                {
                                    Logger?.Error($"get dev {this.GId} fid failed {xgetfidRes.C}");
                                    return;
                                }

                                if (!XDevFId.IsLegal(xgetfidRes.M))
                                {
                                    Logger?.Warn($"get dev {this.GId} fid from server {(xgetfidRes.M == null ? "null" : "ilegal")}");
                                    return;
                                }

                                // Doubles the JSON braces, which is the escape form in composite
                                // format strings.
                                Logger?.Debug($"got dev fid info:\r\n" + JsonConvert.SerializeObject(xgetfidRes.M).Replace("{", "{{").Replace("}", "}}"));
                                DataContext.Instance.DevInfoMng.DevFIdCache.AddOrUpdate(xgetfidRes.M);

                                // Listeners are notified after the cache is updated, so a handler
                                // that reads the cache sees the new id.
                                this.RaiseXDevFIdUpdateEvent(xgetfidRes.M);
                            }
                            catch (Exception exp)
                            {
                                Logger?.Error(exp);
                            }
                            finally
                            {
                                this.GetXDevFIdTaskToken = null;
                            }
                        }, this.GetXDevFIdTaskToken.Token);
                    }
                }
            }
            return rslt;
        }

        //=========================================================
        protected override Error SendLoginReq()
        {
            Error err = new();
            // Bind info v2 replaces fast login only when the active device filter is the flash id
            // filter from GenerateAdvRecFilter, recognised by its pack flag.
            if (BleConnector.DeviceFoundFilter is XDevBleAdvRecConnFilter advRecConnFilter)
            {
                if (ns.protocol.xdev.sabw.ble.DevSaBwBleConst.ConnFidPackFlg == advRecConnFilter.Comparision.PackFlag)
                {
                    var fid = DataContext.Instance.DevInfoMng.DevFIdCache.Get(GId);
                    // The cache may have changed since the filter was built. An illegal entry is
                    // removed and the default Error is returned without sending anything.
                    if (!XDevFId.IsLegal(fid))
                    {
                        Logger?.Error($"rec fid bind pack, but XDevFId ilegal, remote from store");
                        DataContext.Instance.DevInfoMng.DevFIdCache.Remove(GId);
                        return err;
                    }

                    var fidArr = fid.FIdArr.ToArray();

                    // Checksum over the full flash id array, sent as the FIdSummary field.
                    UInt32 fidSummary = garsator.app.elsalin.Data.Dev.Control.Sens3.Sens3ConfigRule.CalcDevGIdSummary(fid.FIdArr.ToArray());

                    // Folds the first 16 flash id bytes into 8 by XORing byte i with byte i+8. For
                    // example, 0x12 at index 0 and 0x34 at index 8 give 0x26. FIdArr needs at
                    // least 16 bytes, or the indexing throws.
                    byte[] fidXorArr = new byte[8];
                    for (int i = 0; i < 8; i++)
                    {
                        fidXorArr[i] = Convert.ToByte(fidArr[i] ^ fidArr[(8 + i)]);
                    }

                    // A 24-byte buffer: the 16 GUID bytes, then the device token at offset 16.
                    // Array.Copy throws if the token is longer than 8 bytes. Guid.ToByteArray
                    // stores the first three GUID fields little-endian, so the byte order differs
                    // from the GUID's text form.
                    byte[] gidTokenArr = new byte[24];
                    var gid = System.Guid.Parse(this.GId);
                    byte[] gidArr = gid.ToByteArray();
                    var tokenArr = this.Dev.Ext.TokenArr.ToArray();
                    Array.Copy(gidArr, 0, gidTokenArr, 0, 16);
                    Array.Copy(tokenArr, 0, gidTokenArr, 16, tokenArr.Length);


                    // Only the GUID-and-token buffer is masked. The summary and XOR bytes are sent
                    // unmasked.
                    byte[] maskedGIdTokenArr = DataContext.Instance.XDevTableMaskSvc.Mask(gidTokenArr);


                    // Builds a debug dump of the flash id, GUID bytes, summary (a0) and XOR bytes
                    // (a1), writing each byte as two hex digits.
                    StringBuilder sb = new StringBuilder();
                    sb.Append($"\r\n>>>>>>>>>send bind info v2>>>>>>>");
                    sb.Append($"\r\nflash id as follow:\r\n");
                    foreach (var itm in fidArr)
                    {
                        sb.Append(string.Format("{0:X2} ", itm));
                    }
                    sb.Append($"\r\n");
                    sb.Append($"\r\ndevice id as follow:\r\n");
                    foreach (var itm in gidArr)
                    {
                        sb.Append(string.Format("{0:X2} ", itm));
                    }
                    sb.Append($"\r\n");
                    sb.Append(string.Format("\r\n>a0:{0:X4}", fidSummary));
                    sb.Append($"\r\n>a1:");
                    foreach (var itm in fidXorArr)
                    {
                        sb.Append(string.Format("{0:X2} ", itm));
                    }
                    Logger?.Debug($"{sb.ToString()}");
                    // Returns the result of the bind send, so the fast login path below is
                    // skipped.
                    return SendBindInfoV2Req(Seq, maskedGIdTokenArr, fidSummary, fidXorArr);
                }
            }

            // Fast login plus requests GetSens3CfgReq and 64 are packed into one write, in that order.
            var reqbin = GenerateFastLoginBinReq();

            var sens3CfgReq = ns.protocol.xdev.common.req.DevU8SeqReq.ToBin((UInt16)ns.protocol.xdev.sabw.DevSaBwMsgId.GetSens3CfgReq, ns.protocol.xdev.DevU8SeqUtil.Seq);
            var batst_req = ns.protocol.xdev.common.req.DevU8SeqReq.ToBin(64, ns.protocol.xdev.DevU8SeqUtil.Seq);

            // total is the write offset into reqpak. Each part's length is added to it, so the
            // three parts sit back to back.
            int total = 0;
            var reqpak = new Byte[reqbin.Length + sens3CfgReq.Length + batst_req.Length];

            Array.Copy(reqbin, reqpak, reqbin.Length);
            total += reqbin.Length;

            Array.Copy(sens3CfgReq, 0, reqpak, total, sens3CfgReq.Length);
            total += sens3CfgReq.Length;

            Array.Copy(batst_req, 0, reqpak, total, batst_req.Length);
            total += batst_req.Length;

            // The whole packed buffer goes out in one send, and that send's Error is the method's
            // result.
            return SendToBleConnector(reqpak);
        }
        //--------------------------------------------------
        protected override void HandleFastLoginRes(ns.protocol.xdev.common.res.DevU8SeqS8RsltRes res)
        {
            // res is not checked here. The flash id request is sent whenever recovery is supported
            // and the cache lacks a legal id.
            base.HandleFastLoginRes(res);

            if (SupportFidRecover())
            {
                if (XDevFId.IsLegal(DataContext.Instance.DevInfoMng.DevFIdCache.Get(GId)))
                {
                    Logger?.Debug($"dev fid legal, need not get from dev");
                    return;
                }

                Logger?.Debug($"HandleFastLoginRes, dev fid ilegal, get from dev");
                // The reply is handled in HandleGetFlashIdRes, which uploads the id. A send
                // failure is only logged; since the cache is still illegal, the next fast login
                // asks again.
                var reqpak = ns.protocol.xdev.common.req.DevU8SeqReq.ToBin((UInt16)ns.protocol.xdev.sabw.DevSaBwMsgId.GetFlashIdReq, Seq);
                var err = SendToBleConnector(reqpak);
                if (!err.IsSuccess())
                {
                    Logger?.Error($"send get flash id req failed:{err.No}");
                }
            }
        }
        //-----------------------------------------
        protected override void HandleGetFlashIdRes(ns.protocol.xdev.sabw.res.DevSaBwGetFlashIdRes res)
        {
            base.HandleGetFlashIdRes(res);

            // A negative result from the device means there is no id to report.
            if (res.Rslt < 0)
            {
                return;
            }

            //----------------- report to server ------
            if (null != NotifyFlashIdTokenSrc)
            {
                return;
            }
            NotifyFlashIdTokenSrc = new(30 * 1000);

            Task.Run(async () =>
            {
                try
                {
                    // The server record is built from the raw flash id, the tag "added", the
                    // current time in ms and the description from GetTerminalInfo.
                    var addFidReq = new AddXDevFIdReq(DataContext.Instance.GetXUserGId(), this.GId, res.IdArr.ToList(), "added", TimeHelper.GetNowTimeStampInMs(), GetTerminalInfo());
                    var addFidRes = await DataContext.Instance.NetHostSite.XDevDataSvc.AddOrUpdateXDevFIdAsync(addFidReq);
                    if (addFidRes.C < 0)
                    {
                        Logger?.Error($"AddOrUpdateXDevFIdAsync failed {addFidRes.C}");
                        return;
                    }
                    Logger?.Debug($"add dev fid to server rslt:\r\n" + addFidRes.ToJsonForPrint());

                    // The cache stores the record the server returned, not the bytes from the
                    // device, and only after the server has accepted it.
                    var aerr = DataContext.Instance.DevInfoMng.DevFIdCache.AddOrUpdate(addFidRes.M);
                    if (!aerr.IsSuccess())
                    {
                        Logger?.Error($"add dev fid to cache failed:{aerr.No}");
                        return;
                    }
                    Logger?.Debug($"add dev fid to cache succes");

                }
                catch (Exception exp)
                {
                    Logger?.Error(exp);
                }
                finally
                {
                    NotifyFlashIdTokenSrc = null;
                }
            }, NotifyFlashIdTokenSrc.Token);
        }

        //-------------------------------
        protected string GetTerminalInfo()
        {
            // Stays empty when no IPlatformService is registered or when any query throws. An
            // exception is only logged.
            string rslt = $"";

            try
            {
                var deviceInfo = DependencyService.Get<IPlatformService>();
                if (null != deviceInfo)
                {
                    rslt = $"Platform:{Device.RuntimePlatform};Manufacturer:{deviceInfo.GetDeviceManufacturer()};Product:{deviceInfo.GetDeviceProduct()};Brand:{deviceInfo.GetDeviceBrand()};Model:{deviceInfo.GetDeviceModel()};SdkVersion:{deviceInfo.GetDeviceSdkVersion()}";
                }
            }
            catch (Exception exp)
            {
                Logger?.Error(exp);
            }

            return rslt;
        }
    }
}
