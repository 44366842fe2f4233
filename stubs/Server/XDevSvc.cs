// Stands in for the cloud service: devices, user-device links, shares, flash ids, customer waves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ns.garsator.encrypt;
using ns.lib.common.encrypt;
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata;
using ns.tellania.xdevdata.ass;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.dev;
using ns.tellania.xdevdata.req.devshare;
using ns.tellania.xdevdata.req.fid;
using ns.tellania.xdevdata.req.wave;
using ns.tellania.xdevdata.res;
using ns.tellania.xdevdata.wave;

namespace elsalin.Server
{
    public class XDevSvc : SvcBase
    {
        public const string ShareQrPrefix = "+devShare:1;";

        protected XDevDataConfig cfg;
        protected IGarsatorMask mask;
        protected Dictionary<uint, CustomerModelActionWave> waves;

        protected Dictionary<string, XDev> devs = new Dictionary<string, XDev>();
        protected List<UserDevice> userDevs = new List<UserDevice>();
        protected Dictionary<string, DevShare> shares = new Dictionary<string, DevShare>();
        // one record a device
        protected Dictionary<string, XDevFId> fIds = new Dictionary<string, XDevFId>();

        public XDevSvc(XDevDataConfig cfg, IGarsatorMask mask, string wavesFile)
        {
            this.cfg = cfg;
            this.mask = mask;
            waves = JsonConvert.DeserializeObject<Dictionary<uint, CustomerModelActionWave>>(File.ReadAllText(wavesFile)) ?? new Dictionary<uint, CustomerModelActionWave>();
        }

        public XActionResult BindDevice(Call call)
        {
            BindDevReq req = call.Arg<BindDevReq>();
            XActionResult refused = Refuse(call, BindDevReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            // request = base64(XDMask(JSON BindDevInfo)), no key
            BindDevInfo info = Parse<BindDevInfo>(() => Encoding.UTF8.GetString(mask.Unmask(Convert.FromBase64String(req.Request))));
            if (!BindDevInfo.IsLegal(info))
            {
                return Fail((int)CmnErrCode.ParamInvalid);
            }
            bool linked = IsOwner(req.UserGId, info.DevGId);
            if (!linked && userDevs.Count(ud => ud.UserGId == req.UserGId) >= cfg.UserDev.UserMaxUserDevNum)
            {
                return Fail((int)XDevDataSvrErrCode.UserAssDevOverLimitation);
            }
            long now = Now();
            XDev dev;
            if (string.IsNullOrEmpty(info.DevGId) || !devs.TryGetValue(info.DevGId, out dev))
            {
                dev = new XDev { GId = string.IsNullOrEmpty(info.DevGId) ? Guid.NewGuid().ToString() : info.DevGId, OGId = "", From = info.From, State = (byte)XDevState.Normal, AddTime = now };
                devs[dev.GId] = dev;
            }
            dev.Name = info.Name;
            dev.Model = info.Model;
            dev.SwVer = info.SwVer;
            dev.CustomerCode = info.CustomerCode;
            dev.Ext = new XDevExt(now, info.Token);
            dev.LastModify = now;
            UserDevice userDev = userDevs.FirstOrDefault(ud => ud.UserGId == req.UserGId && ud.DevGId == dev.GId);
            if (userDev == null)
            {
                userDev = new UserDevice(req.UserGId, dev.GId, info.From, now);
                userDevs.Add(userDev);
            }
            XDevFId dFId = info.DFId;
            if (dFId != null)
            {
                dFId.DevGId = dev.GId;
                dFId.OperatorGId = req.UserGId;
                dFId = XDevFId.IsLegal(dFId) ? (fIds[dev.GId] = dFId) : null;
            }
            return Ok(new BindDevRes(dev, userDev, dFId));
        }

        public XActionResult LoadUserDev(Call call)
        {
            string userGId = call.Arg<string>();
            XActionResult refused = Refuse(call, true, userGId);
            if (refused != null)
            {
                return refused;
            }
            var res = new LoadDevDataRes
            {
                UserDevList = userDevs.Where(ud => ud.UserGId == userGId).ToList(),
                DevShareList = Consumed(userGId).ToList()
            };
            res.DevList = res.UserDevList.Select(ud => ud.DevGId).Concat(res.DevShareList.Select(s => s.DevGId))
                .Distinct().Where(devs.ContainsKey).Select(gid => devs[gid]).ToList();
            return Ok(res);
        }

        public XActionResult UpdateName(Call call)
        {
            UpdateXDevNameReq req = call.Arg<UpdateXDevNameReq>();
            XActionResult refused = Refuse(call, UpdateXDevNameReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            if (!IsOwner(req.UserGId, req.Info.DevGId))
            {
                return Fail((int)XDevDataSvrErrCode.UserDevNotExists);
            }
            XDev dev = devs[req.Info.DevGId];
            dev.Name = req.Info.Name;
            dev.LastModify = Now();
            return Ok(dev);
        }

        /// <summary>
        /// Drops the user's link to the device and the shares of it the user consumed.
        /// </summary>
        public XActionResult UserDelRelationShipWithDev(Call call)
        {
            UserDevGIdReq req = call.Arg<UserDevGIdReq>();
            XActionResult refused = Refuse(call, UserDevGIdReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            userDevs.RemoveAll(ud => ud.UserGId == req.UserGId && ud.DevGId == req.DevGId);
            foreach (var s in shares.Values.Where(s => s.ConsumerGId == req.UserGId && s.DevGId == req.DevGId).ToList())
            {
                shares.Remove(s.GId);
            }
            return Ok();
        }

        public XActionResult AddDevShare(Call call)
        {
            AddDevShareReq req = call.Arg<AddDevShareReq>();
            XActionResult refused = Refuse(call, AddDevShareReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            AddDevShareInfo info = req.Info;
            if (!IsOwner(req.UserGId, info.DevGId))
            {
                return Fail((int)XDevDataSvrErrCode.UserDevNotExists);
            }
            if (shares.Values.Count(s => s.DevGId == info.DevGId && s.End > Now()) >= cfg.DevShare.DevMaxShareNum)
            {
                return Fail((int)XDevDataSvrErrCode.DevShareNumOverLimitation);
            }
            long now = Now();
            var share = new DevShare
            {
                GId = Guid.NewGuid().ToString(), DevGId = info.DevGId, CreatorGId = req.UserGId, Name = info.Name, Comment = info.Comment, From = info.From,
                Start = info.Start, End = info.End, Rights = info.Rights, ConsumerGId = null, ConsumeTime = 0, AddTime = now, LastModify = now
            };
            shares[share.GId] = share;
            return Ok(share);
        }

        /// <summary>
        /// The user's shares of the device that have not ended.
        /// </summary>
        public XActionResult GetDevAllShare(Call call)
        {
            UserDevGIdReq req = call.Arg<UserDevGIdReq>();
            XActionResult refused = Refuse(call, UserDevGIdReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            return Ok(shares.Values.Where(s => s.DevGId == req.DevGId && s.CreatorGId == req.UserGId && s.End > Now()).ToList());
        }

        public XActionResult DelDevShare(Call call)
        {
            UserGIdRequestReq req = call.Arg<UserGIdRequestReq>();
            XActionResult refused = Refuse(call, UserGIdRequestReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            DevShare share;
            if (!shares.TryGetValue(req.Request, out share))
            {
                return Fail((int)XDevDataSvrErrCode.DevShareNotExists);
            }
            if (share.CreatorGId != req.UserGId)
            {
                return Fail((int)XDevDataSvrErrCode.OperatorUserNotMatch);
            }
            shares.Remove(share.GId);
            return Ok();
        }

        /// <summary>
        /// request is the scanned text "+devShare:1;" + base64(share GId), or the GId itself.
        /// </summary>
        public XActionResult ConsumeDevShareByQrCode(Call call)
        {
            UserGIdRequestReq req = call.Arg<UserGIdRequestReq>();
            XActionResult refused = Refuse(call, UserGIdRequestReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            string gid = req.Request;
            if (gid.StartsWith(ShareQrPrefix))
            {
                try
                {
                    gid = Encoding.UTF8.GetString(Convert.FromBase64String(gid.Substring(ShareQrPrefix.Length)));
                }
                catch (FormatException)
                {
                    gid = "";
                }
            }
            long now = Now();
            DevShare share;
            if (!shares.TryGetValue(gid, out share))
            {
                return Fail((int)XDevDataSvrErrCode.DevShareNotExists);
            }
            if (share.End <= now)
            {
                return Fail((int)XDevDataSvrErrCode.DevShareExpired);
            }
            if (!string.IsNullOrEmpty(share.ConsumerGId))
            {
                return Fail((int)XDevDataSvrErrCode.DevShareConsumed);
            }
            if (share.CreatorGId == req.UserGId)
            {
                return Fail((int)XDevDataSvrErrCode.CannotConsumeYourselfDevShare);
            }
            if (IsOwner(req.UserGId, share.DevGId) || Consumed(req.UserGId).Any(s => s.DevGId == share.DevGId))
            {
                return Fail((int)XDevDataSvrErrCode.AlreadyAssTheDevice);
            }
            if (Consumed(req.UserGId).Count() >= cfg.DevShare.UserMaxSharedDevNum)
            {
                return Fail((int)XDevDataSvrErrCode.UserConsumedDevShareOverLimitation);
            }
            XDev dev;
            if (!devs.TryGetValue(share.DevGId, out dev))
            {
                return Fail((int)XDevDataSvrErrCode.DeviceNotExist);
            }
            share.ConsumerGId = req.UserGId;
            share.ConsumeTime = now;
            share.LastModify = now;
            return Ok(new ConsumeDevShareRes(share, dev));
        }

        public XActionResult AddOrUpdateXDevFId(Call call)
        {
            AddXDevFIdReq req = call.Arg<AddXDevFIdReq>();
            XActionResult refused = Refuse(call, AddXDevFIdReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            if (!IsOwner(req.UserGId, req.DevGId) && !Consumed(req.UserGId).Any(s => s.DevGId == req.DevGId))
            {
                return Fail((int)XDevDataSvrErrCode.UserDevNotExists);
            }
            var fId = new XDevFId(req.DevGId, req.FIdArr.ToList(), req.RecordAction, req.RecordTms, req.RecordTerminal, req.UserGId);
            fIds[req.DevGId] = fId;
            return Ok(fId);
        }

        public XActionResult GetXDevFIdByDevGId(Call call)
        {
            UserDevGIdReq req = call.Arg<UserDevGIdReq>();
            XActionResult refused = Refuse(call, UserDevGIdReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            XDevFId fId;
            if (!fIds.TryGetValue(req.DevGId, out fId))
            {
                return Fail((int)XDevDataSvrErrCode.XDevFIdNotExists);
            }
            return Ok(fId);
        }

        public XActionResult GetSequareWaves(Call call)
        {
            return GetWaves(call, (w, name, ver) => w.GetActionSequareWaves(name, ver));
        }

        public XActionResult GetRawWaves(Call call)
        {
            return GetWaves(call, (w, name, ver) => w.GetActionRawWaves(name, ver));
        }

        /// <summary>
        /// Waves of the customer for the device's model name and version (null if none).
        /// </summary>
        protected XActionResult GetWaves<T>(Call call, Func<CustomerModelActionWave, string, byte, List<Action_T_Wave<T>>> get)
        {
            GetCustomerMVActionWaveReq req = call.Arg<GetCustomerMVActionWaveReq>();
            XActionResult refused = Refuse(call, GetCustomerMVActionWaveReq.IsLegal(req), req?.UserGId);
            if (refused != null)
            {
                return refused;
            }
            string name = ModelName.Of(req.Model);
            if (name == null)
            {
                return Fail((int)XDevDataSvrErrCode.DevAppModelNameNotExist);
            }
            CustomerModelActionWave w;
            return Ok(waves.TryGetValue(req.CustomerId, out w) ? get(w, name, req.Version) : null);
        }

        /// <summary>
        /// The refusal of an illegal request or of one made for another user; null if neither.
        /// </summary>
        protected static XActionResult Refuse(Call call, bool legal, string userGId)
        {
            if (!legal)
            {
                return Fail((int)CmnErrCode.ParamInvalid);
            }
            return call.Session.UserGId == userGId ? null : Fail((int)XDevDataSvrErrCode.OperatorUserNotMatch);
        }

        protected bool IsOwner(string userGId, string devGId)
        {
            return userDevs.Any(ud => ud.UserGId == userGId && ud.DevGId == devGId);
        }

        /// <summary>
        /// Shares the user consumed that have not ended.
        /// </summary>
        protected IEnumerable<DevShare> Consumed(string userGId)
        {
            long now = Now();
            return shares.Values.Where(s => s.ConsumerGId == userGId && s.End > now);
        }
    }
}
