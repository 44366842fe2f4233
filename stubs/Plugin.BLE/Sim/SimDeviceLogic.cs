// Stand-in for the alarm device's firmware: what a simulated device advertises and how it answers
// the app's frames. Frames are decoded with nsprotocolxdev's decoder and answered with its structs;
// every reply is computed from the request and the device's state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ns.garsator.encrypt;
using ns.garsator.global.def;
using ns.lib.common;
using ns.protocol.xdev;
using ns.protocol.xdev.ble;
using ns.protocol.xdev.common.bt;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.rctl;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.ble;
using ns.protocol.xdev.sabw.emotor;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.sens;
using ns.protocol.xdev.sabw.sif;
using ns.protocol.xdev.sabw.vbrt;
using ns.protocol.xdev.sabw.whlmv;
using Plugin.BLE.Abstractions;

namespace Plugin.BLE.Sim
{
    public class SimDeviceLogic
    {
        // the decoder's id -> struct table, for building replies
        protected class MsgTypes : DevMsgDecoder
        {
            public static Type Of(int msgId)
            {
                return MsgTypeDic.TryGetValue(msgId, out Type t) ? t : null;
            }
        }

        // Set requests that carry one byte into a field of an info struct
        protected static readonly Dictionary<int, (Type, string)> ParamSets = new Dictionary<int, (Type, string)>
        {
            { (int)DevSaBwMsgId.SetVbrtSensLvlReq, (typeof(DevSaBwVbrtInfo), "Lvl") },
            { (int)DevSaBwMsgId.SetOverSpdVolReq, (typeof(DevSaBwSifInfo), "OverSpdVol") },
            { (int)DevSaBwMsgId.SetSifProtoReq, (typeof(DevSaBwSifInfo), "SifProto") },
            { (int)DevSaBwMsgId.SetLockEmotorCdnReq, (typeof(DevLockEmotorCdnInfo), "CurrCdn") },
            { (int)DevSaBwMsgId.SetWhlMvSensLvlReq, (typeof(DevSaBwWhlMvInfo), "Lvl") },
        };

        protected readonly object objLock = new object();
        protected SimDeviceInfo info;
        protected byte[] keyTable;
        protected TableMask tableMask = new TableMask();
        protected DevMsgDecoder decoder = new DevMsgDecoder();
        protected long startTms = TimeHelper.GetNowTimeStampInMs();

        // bound state
        protected byte[] gidArr;
        protected byte[] tokenArr;
        protected byte[] flashIdArr;
        // work state
        protected byte workState = (byte)DevSaBwWorkState.Disarm;
        protected DevSaBwSensLockStep sensLockState = DevSaBwSensLockStep.Init;
        // what each Set stored, by struct type
        protected Dictionary<Type, object> store;
        protected DevRCtlHL3COneSetKey[] rctlKeys;

        public SimDeviceLogic(SimDeviceInfo info)
        {
            this.info = info;
            keyTable = FromHex(info.KeyTable);
            if (!string.IsNullOrEmpty(info.GId))
            {
                gidArr = Guid.Parse(info.GId).ToByteArray();
                tokenArr = FromHex(info.Token);
            }
            flashIdArr = string.IsNullOrEmpty(info.FlashId) ? Guid.NewGuid().ToByteArray() : FromHex(info.FlashId);
            ResetState();
        }

        public byte WorkState { get { lock (objLock) { return workState; } } }

        // B2100 family (model 6 and up) is named "GY1<crc32 of gid>" once bound
        public string Name
        {
            get
            {
                lock (objLock)
                {
                    if (!string.IsNullOrEmpty(info.Name) || info.Model < XDevAppModelDef.B2100 || null == gidArr) return info.Name;
                    return "GY1" + Crc32(gidArr);
                }
            }
        }

        #region advertising
        public IList<AdvertisementRecord> BuildAdverts()
        {
            lock (objLock)
            {
                var recs = new List<AdvertisementRecord>();
                bool bound = null != gidArr;
                ushort flag = bound ? DevSaBwBleConst.ConnectPackFlag : DevSaBwBleConst.BindPackFlag;
                foreach (var form in info.Adv ?? new List<string> { "conn" })
                {
                    if ("conn" == form)
                    {
                        recs.Add(ManufacturerPack(flag, bound ? gidArr : new byte[16]));
                    }
                    else if ("fid" == form && bound)
                    {
                        recs.Add(ManufacturerPack(DevSaBwBleConst.ConnFidPackFlg, flashIdArr));
                    }
                    else if ("beacon" == form && bound)
                    {
                        DevIBeacon b = (DevIBeacon)Default(typeof(DevIBeacon));
                        b.CompanyId = 0x004C;
                        b.BeaconType = 0x02;
                        b.LeftDataLen = 21;
                        b.IdArr = MaskUuid(gidArr);
                        b.Major = DevSaBwBleConst.ConnectPackFlag;
                        b.Tx = -59;
                        recs.Add(new AdvertisementRecord(AdvertisementRecordType.ManufacturerSpecificData,
                            Convertor.StructToBytes(b).Skip(2).ToArray()));
                    }
                    else if ("uuid128" == form)
                    {
                        DevSaBwBindConnAdvPack p = (DevSaBwBindConnAdvPack)Default(typeof(DevSaBwBindConnAdvPack));
                        p.Ver = 1;
                        p.PackFlag = flag;
                        p.Model = info.Model;
                        p.SwVer = info.SwVer;
                        if (bound)
                        {
                            var m = MaskUuid(gidArr);
                            for (int i = 0; i < 8; i++) p.IdArr[i] = (byte)(m[i] ^ m[8 + i]);
                        }
                        recs.Add(new AdvertisementRecord(AdvertisementRecordType.UuidsComplete128Bit, Convertor.StructToBytes(p)));
                    }
                }
                return recs;
            }
        }

        // [man][flag] plain, then the masked rest of the pack
        protected AdvertisementRecord ManufacturerPack(ushort flag, byte[] id)
        {
            DevSaBwConnAdvPack p = (DevSaBwConnAdvPack)Default(typeof(DevSaBwConnAdvPack));
            p.ManualfactureId = DevSaBwBleConst.ManafactureId;
            p.PackFlag = flag;
            p.Ver = 1;
            p.DevBscInfo = BasicInfo(id);
            var all = Convertor.StructToBytes(p);
            int headLen = DevSaBwBleConst.ManufactureIdLen + DevSaBwBleConst.BindPackFlagLen;
            var masked = Mask(all.Skip(headLen).ToArray());
            return new AdvertisementRecord(AdvertisementRecordType.ManufacturerSpecificData,
                all.Take(headLen).Concat(masked).ToArray());
        }
        #endregion

        #region frames
        public void OnConnected()
        {
            lock (objLock)
            {
                decoder = new DevMsgDecoder();
            }
        }

        // joins the written chunks, answers every whole request frame
        public IList<byte[]> OnWrite(byte[] data)
        {
            var replies = new List<byte[]>();
            lock (objLock)
            {
                decoder.Append(data, (msgId, msg, raw) =>
                {
                    try
                    {
                        if (!raw) Handle(msgId, msg, replies);
                    }
                    catch (Exception)
                    {
                        // a frame the device cannot use gets no reply
                    }
                });
            }
            return replies;
        }

        protected void Handle(ushort msgId, object req, List<byte[]> replies)
        {
            var seq = (byte)req.GetType().GetField("Seq").GetValue(req);
            int resId = msgId + 1;
            sbyte rslt = (sbyte)DevSaBwProtoErr.success;
            Action<object> edit = null;
            bool stateChanged = false;

            switch (msgId)
            {
                case (int)MsgId.En.DevNormalLoginReq:
                    rslt = CheckLogin(Unmask(((DevLoginReq)req).EnSecureKey),
                        null == gidArr ? null : gidArr.Concat(tokenArr.Take(8)).ToArray());
                    break;
                case (int)MsgId.En.DevFastLoginReq:
                    rslt = CheckLogin(Unmask(((DevFastLoginReq)req).EnSecureKey),
                        null == gidArr ? null : Enumerable.Range(0, 8).Select(i => (byte)(gidArr[i] ^ tokenArr[i])).ToArray());
                    break;
                case (int)MsgId.En.DevResetReq:
                    ResetState();
                    stateChanged = true;
                    break;
                case (int)MsgId.En.DevGetBasicInfoReq:
                    edit = res => Set(res, "EnBasicInfoArr", Mask(Convertor.StructToBytes(BasicInfo(gidArr ?? new byte[16]))));
                    break;
                case (int)MsgId.En.DevGetBootTimeReq:
                    long upMs = TimeHelper.GetNowTimeStampInMs() - startTms;
                    edit = res => { Set(res, "Sec", (uint)(upMs / 1000)); Set(res, "Us", (uint)(upMs % 1000 * 1000)); };
                    break;
                case (int)DevSaBwMsgId.SendKeyReq:
                    stateChanged = ApplyKey(((DevSaBwSendKeyReq)req).Key);
                    break;
                case (int)DevSaBwMsgId.SendKeyWithSensLockCfgReq:
                    var keyReq = (DevSaBwSendKeyWithSensLockCfgReq)req;
                    store[typeof(DevSaBwSensLockCfg)] = keyReq.Cfg;
                    stateChanged = ApplyKey(keyReq.Key);
                    break;
                case (int)DevSaBwMsgId.SetBindInfoReq:
                    if (null != gidArr)
                    {
                        rslt = (sbyte)DevSaBwProtoErr.notInBindState;
                        break;
                    }
                    var bindKey = Unmask(((DevSaBwSetBindInfoReq)req).EnSecureKey);
                    gidArr = bindKey.Take(16).ToArray();
                    tokenArr = bindKey.Skip(16).Take(8).ToArray();
                    break;
                case (int)DevSaBwMsgId.InfoBindResultReq:
                    // a failed bind on the app's side leaves the device unbound
                    if (0 == ((DevU8SeqU8ParamReq)req).Param)
                    {
                        gidArr = null;
                        tokenArr = null;
                    }
                    break;
                case (int)DevSaBwMsgId.SetBindInfoV2Req:
                    var v2 = (DevSaBwSetBindInfoV2Req)req;
                    if (!v2.FIdXorArr.SequenceEqual(Enumerable.Range(0, 8).Select(i => (byte)(flashIdArr[i] ^ flashIdArr[8 + i]))))
                    {
                        rslt = (sbyte)DevSaBwProtoErr.paramInvalid;
                        break;
                    }
                    var v2Key = Unmask(v2.SecureKeyArr);
                    gidArr = v2Key.Take(16).ToArray();
                    tokenArr = v2Key.Skip(16).Take(8).ToArray();
                    break;
                case (int)DevSaBwMsgId.GetFlashIdReq:
                    edit = res => Set(res, "IdArr", flashIdArr.ToArray());
                    break;
                case (int)DevSaBwMsgId.SetUserRCtlKeyReq:
                    var rctlReq = (DevSaBwSetUserRCtlKeyReq)req;
                    if (rctlReq.Index >= rctlKeys.Length)
                    {
                        rslt = (sbyte)DevSaBwProtoErr.paramInvalid;
                        break;
                    }
                    rctlKeys[rctlReq.Index] = rctlReq.SetKey;
                    edit = res => Set(res, "Param", rctlReq.Index);
                    break;
                case (int)DevSaBwMsgId.GetBleRemoteDBXInfoReq:
                    var dbxIndex = ((DevSaBwGetBleRemoteDBXInfoReq)req).Index;
                    edit = res => Set(res, "Index", dbxIndex);
                    break;
                case (int)DevSaBwMsgId.GetUserRCtlKeyReq:
                    edit = res => { Set(res, "Num", (byte)rctlKeys.Length); Set(res, "SetKeyArr", rctlKeys.ToArray()); };
                    break;
                case (int)DevSaBwMsgId.SetBlePairReq:
                    var pair = ((DevSetBtPairReq)req).Param;
                    var sum = (DevBtPairSummary)store[typeof(DevBtPairSummary)];
                    // the phone pairs in the open window, whether the device asks (DevReqPair, iOS) or the
                    // user pairs in the phone's settings (Android); unpairing is DelBlePairedReq
                    if (0 == sum.SelfPaired && sum.PairedTotal < sum.Capacity)
                    {
                        sum.PairedTotal++;
                        sum.SelfPaired = 1;
                    }
                    store[typeof(DevBtPairSummary)] = sum;
                    store[typeof(DevSetBtPairParam)] = pair;
                    break;
                case (int)DevSaBwMsgId.DelBlePairedReq:
                    var delSum = (DevBtPairSummary)store[typeof(DevBtPairSummary)];
                    if ((byte)DevDelBtPairType.Total == ((DevU8SeqU8ParamReq)req).Param)
                    {
                        delSum.PairedTotal = 0;
                        delSum.SelfPaired = 0;
                    }
                    else if (0 != delSum.SelfPaired)
                    {
                        delSum.PairedTotal--;
                        delSum.SelfPaired = 0;
                    }
                    store[typeof(DevBtPairSummary)] = delSum;
                    resId = (int)DevSaBwMsgId.DelBlePairedSummaryRes;
                    break;
                default:
                    if (ParamSets.TryGetValue(msgId, out var target))
                    {
                        var param = ((DevU8SeqU8ParamReq)req).Param;
                        Set(store[target.Item1], target.Item2, param);
                        edit = res => Set(res, "Param", param);
                        break;
                    }
                    // a Set stores each struct it carries; a Get returns what is stored
                    foreach (var f in req.GetType().GetFields())
                    {
                        if (IsPlainStruct(f.FieldType)) store[f.FieldType] = f.GetValue(req);
                    }
                    break;
            }

            var resType = MsgTypes.Of(resId);
            if (null == resType) return;
            var reply = Build(resType, (ushort)resId, seq, rslt);
            edit?.Invoke(reply);
            replies.Add(Convertor.StructToBytes(reply));
            if (stateChanged) replies.Add(DnmcNtf());
        }

        protected sbyte CheckLogin(byte[] key, byte[] expected)
        {
            if (null == expected) return (sbyte)DevSaBwProtoErr.neverBind;
            return key.SequenceEqual(expected) ? (sbyte)DevSaBwProtoErr.success : (sbyte)DevSaBwProtoErr.loginSecureKeyNotMatch;
        }

        // true when the key changed the work or lock state
        protected bool ApplyKey(byte key)
        {
            byte old = workState;
            var oldLock = sensLockState;
            switch ((DevSaBwAppKeyDef)key)
            {
                case DevSaBwAppKeyDef.Lock:
                    workState = (byte)DevSaBwWorkState.Arm;
                    sensLockState = DevSaBwSensLockStep.Complete;
                    break;
                case DevSaBwAppKeyDef.Unlock:
                    workState = (byte)DevSaBwWorkState.Disarm;
                    sensLockState = DevSaBwSensLockStep.Init;
                    break;
                case DevSaBwAppKeyDef.OKS:
                    workState = (byte)DevSaBwWorkState.OKS;
                    break;
                case DevSaBwAppKeyDef.Voice:
                case DevSaBwAppKeyDef.Flash:
                    workState = (byte)DevSaBwWorkState.Call;
                    break;
                case DevSaBwAppKeyDef.LrnUKLock:
                case DevSaBwAppKeyDef.LrnUKUnlock:
                case DevSaBwAppKeyDef.LrnUKVoice:
                case DevSaBwAppKeyDef.LrnUKFlash:
                case DevSaBwAppKeyDef.LrnOsk:
                    workState = (byte)DevSaBwWorkState.Learn;
                    break;
            }
            return old != workState || oldLock != sensLockState;
        }

        // the dnmc notification of the model's version
        protected byte[] DnmcNtf()
        {
            var id = XDevAppModelDef.B1100 == info.Model ? DevSaBwMsgId.Dnmc_V2_Ntf : (info.Model >= XDevAppModelDef.B2100 ? DevSaBwMsgId.Dnmc_V3_Ntf : DevSaBwMsgId.DnmcNtf);
            return Convertor.StructToBytes(Build(MsgTypes.Of((int)id), (ushort)id, 0, 0));
        }

        protected void ResetState()
        {
            workState = (byte)DevSaBwWorkState.Disarm;
            sensLockState = DevSaBwSensLockStep.Init;
            store = new Dictionary<Type, object>();
            store[typeof(DevSaBwVbrtInfo)] = new DevSaBwVbrtInfo { Lvl = 5, MinLvl = 1, MaxLvl = 10 };
            store[typeof(DevSaBwSifInfo)] = new DevSaBwSifInfo { SifProto = 0, OverSpdVol = 5, OverSpdMinVol = 1, OverSpdMaxVol = 10 };
            store[typeof(DevSaBwWhlMvInfo)] = new DevSaBwWhlMvInfo { Lvl = 5 };
            store[typeof(DevLockEmotorCdnInfo)] = new DevLockEmotorCdnInfo { First = 1, Last = 2, CurrCdn = (byte)DevLockEmotorCdnDef.Forbiden, DftCdn = (byte)DevLockEmotorCdnDef.Forbiden };
            store[typeof(DevSaBwOwnerInfo)] = new DevSaBwOwnerInfo { ManualfactureId = info.ManufactureId, CustomerId = info.CustomerId };
            store[typeof(DevBtPairSummary)] = new DevBtPairSummary { Capacity = 8 };
            rctlKeys = new DevRCtlHL3COneSetKey[2];
            for (int i = 0; i < rctlKeys.Length; i++) rctlKeys[i] = (DevRCtlHL3COneSetKey)Default(typeof(DevRCtlHL3COneSetKey));
        }
        #endregion

        #region structs
        // head, Seq, Rslt, then every struct field from the store or the live state
        protected object Build(Type t, ushort msgId, byte seq, sbyte rslt)
        {
            object o = Default(t);
            foreach (var f in t.GetFields())
            {
                if (typeof(DevHead) == f.FieldType) f.SetValue(o, DevHead.Create(msgId, t));
                else if ("Seq" == f.Name) f.SetValue(o, seq);
                else if ("Rslt" == f.Name) f.SetValue(o, rslt);
                else if (store.TryGetValue(f.FieldType, out object v)) f.SetValue(o, v);
                else if (IsPlainStruct(f.FieldType))
                {
                    object s = Default(f.FieldType);
                    FillState(s);
                    f.SetValue(o, s);
                }
            }
            return o;
        }

        protected void FillState(object o)
        {
            var ws = o.GetType().GetField("WorkState");
            if (null != ws) ws.SetValue(o, workState);
            var sl = o.GetType().GetField("SensLockState");
            if (null != sl) sl.SetValue(o, Enum.ToObject(sl.FieldType, (byte)sensLockState));
        }

        protected DevBasicInfo BasicInfo(byte[] id)
        {
            DevBasicInfo bi = (DevBasicInfo)Default(typeof(DevBasicInfo));
            bi.Model = info.Model;
            bi.SwVer = info.SwVer;
            bi.Id = id.ToArray();
            return bi;
        }

        protected static bool IsPlainStruct(Type t)
        {
            return t.IsValueType && !t.IsPrimitive && !t.IsEnum && typeof(DevHead) != t;
        }

        // a struct with every byte zero (arrays at their fixed size)
        protected static object Default(Type t)
        {
            return Convertor.BytesToStruct(new byte[Marshal.SizeOf(t)], t);
        }

        // FieldInfo.SetValue can stop the process (bus error on Arm) on a multi-byte field that a
        // packed struct leaves unaligned, so such a field (of a blittable reply) is written in place.
        protected static void Set(object boxed, string field, object value)
        {
            FieldInfo f = boxed.GetType().GetField(field);
            if (!f.FieldType.IsPrimitive || 1 == Marshal.SizeOf(f.FieldType))
            {
                f.SetValue(boxed, value);
                return;
            }
            var pin = GCHandle.Alloc(boxed, GCHandleType.Pinned);
            Marshal.StructureToPtr(value, pin.AddrOfPinnedObject() + (int)Marshal.OffsetOf(boxed.GetType(), field), false);
            pin.Free();
        }
        #endregion

        #region masking
        protected byte[] Mask(byte[] plain)
        {
            return tableMask.Mask(keyTable, info.KeyRows, plain);
        }

        protected byte[] Unmask(byte[] masked)
        {
            return tableMask.Unmask(keyTable, info.KeyRows, masked);
        }

        // the uuid XORed with the first row of the table, as the app's connector encryption does
        protected byte[] MaskUuid(byte[] uuid)
        {
            int rowWidth = keyTable.Length / info.KeyRows;
            return uuid.Select((b, i) => (byte)(b ^ keyTable[i % rowWidth])).ToArray();
        }

        protected static byte[] FromHex(string hex)
        {
            hex = hex ?? "";
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        protected static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (0 != (crc & 1)) ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
        #endregion
    }
}
