/*
 * Exposes a remote device-data service as local interface implementations by turning each call
 * into an HTTP POST against SvcBaseAddress plus a fixed route. The request is serialized with
 * Newtonsoft JSON, except in the user-device load and the wave listing, which build their bodies
 * by hand. It is sent as UTF-8 application/json with the same 30000 timeout argument, and the
 * XActionResult from the inherited HttpPost helpers is handed back. Members come in pairs that
 * share one route: the async member awaits the helper's task, while the sync member blocks on that
 * task's Result.
 */
using ns.tellania.cmn.actionResult;
using ns.proxy.cmn.http;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.res;
using ns.tellania.xdevdata.req.devshare;
using ns.tellania.xdevdata.req.dev;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req.fid;
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using ns.tellania.xdevdata.service.svc.bt;
using System.Threading.Tasks;
using ns.tellania.xdevdata.service.svc;
using ns.tellania.xdevdata.service.svc.devshare;
using ns.tellania.xdevdata.service.svc.dev;
using ns.tellania.xdevdata.service.svc.fidbind;
using ns.tellania.xdevdata.service.svc.fid;
using ns.tellania.xdevdata.service.svc.userdev;
using ns.tellania.xdevdata.service.svc.wave;
using ns.tellania.xdevdata.wave;
using ns.tellania.xdevdata.req.wave;
using ns.tellania.xdevdata.bt;

namespace ns.proxy.xdevdata.http
{
    /// <summary>
    /// Each service area is implemented through a sync interface and its async twin, so a new route
    /// needs both a blocking member and an awaiting member posting to the same path with the same
    /// body.
    /// </summary>
    public class XDevDataSvcProxy :
        BaseHttpProxy,
        IBleRemoteDBXInfoStaSvc,
        IBleRemoteDBXInfoStaAsyncSvc,
        IBTMacInfoStaSvc,
        IBTMacInfoStaAsyncSvc,

        IDevShareAddSvc,
        IDevShareAddAsyncSvc,
        IDevShareDelSvc,
        IDevShareDelAsyncSvc,
        IDevShareEditSvc,
        IDevShareEditAsyncSvc,
        IDevShareGetSvc,
        IDevShareGetAsyncSvc,
        IDevAddSvc,
        IDevAddAsyncSvc,
        IDevEditSvc,
        IDevEditAsyncSvc,
        IDevGetSvc,
        IDevGetAsyncSvc,
        IXDevFIdBindAddSvc,
        IXDevFIdBindAddAsyncSvc,
        IXDevFIdBindCheckSvc,
        IXDevFIdBindCheckAsyncSvc,
        IXDevFIdBindGetSvc,
        IXDevFIdBindGetAsyncSvc,
        IXDevFIdAddSvc,
        IXDevFIdAddAsyncSvc,
        IXDevFIdGetSvc,
        IXDevFIdGetAsyncSvc,
        IUserDevDelSvc,
        IUserDevDelAsyncSvc,

        ICustomerMVActionWaveSvc,
        ICustomerMVActionWaveAsyncSvc,
        IXDevDataSvc,
        IXDevDataAsyncSvc

    {
        #region IBleRemoteDBXInfoStaSvc
        /// <summary>
        /// Blocks the calling thread on the helper's task through Result, so any exception raised
        /// inside the task reaches the caller wrapped in an AggregateException rather than thrown
        /// directly as it would be from the async twin.
        /// </summary>
        public XActionResult PushBleRemoteDBXInfoSta(BleRemoteDBXInfoSta sta)
        {
            // The non-generic helper is used, so the caller gets only what a plain XActionResult
            // carries and no typed payload; a null sta still produces a body, since Newtonsoft
            // serializes null as the text null.
            return HttpPost($"{SvcBaseAddress}/bt/BleRemoteDBXInfoSta/PushBleRemoteDBXInfoSta",
                JsonConvert.SerializeObject(sta), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Must stay identical to the blocking variant in route, body and timeout argument, because
        /// both are expected to reach the same endpoint.
        /// </summary>
        public async Task<XActionResult> PushBleRemoteDBXInfoStaAsync(BleRemoteDBXInfoSta sta)
        {
            return await HttpPost($"{SvcBaseAddress}/bt/BleRemoteDBXInfoSta/PushBleRemoteDBXInfoSta",
                JsonConvert.SerializeObject(sta), Encoding.UTF8, "application/json", 30000);
        }

        #endregion

        #region IBTMacInfoStaSvc
        /// <summary>
        /// Same blocking pattern as the other push, aimed at the BTMacInfoSta route under the bt
        /// segment.
        /// </summary>
        public XActionResult PushBTMacInfoSta(BTMacInfoSta sta)
        {
            return HttpPost($"{SvcBaseAddress}/bt/BTMacInfoSta/PushBTMacInfoSta",
                JsonConvert.SerializeObject(sta), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaits the same BTMacInfoSta route; only the push outcome is returned, with no payload.
        /// </summary>
        public async Task<XActionResult> PushBTMacInfoStaAsync(BTMacInfoSta sta)
        {
            return await HttpPost($"{SvcBaseAddress}/bt/BTMacInfoSta/PushBTMacInfoSta",
                JsonConvert.SerializeObject(sta), Encoding.UTF8, "application/json", 30000);
        }

        #endregion

        #region IDevShareAddSvc
        /// <summary>
        /// The generic helper is asked for a DevShare, so the returned result carries the share
        /// record built by the remote side for this request.
        /// </summary>
        public XActionResult<DevShare> AddDevShare(AddDevShareReq req)
        {
            return HttpPost<DevShare>($"{SvcBaseAddress}/devshare/add/AddDevShare",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaiting counterpart of AddDevShare, posting the serialized request to the devshare add
        /// route.
        /// </summary>
        public async Task<XActionResult<DevShare>> AddDevShareAsync(AddDevShareReq req)
        {
            return await HttpPost<DevShare>($"{SvcBaseAddress}/devshare/add/AddDevShare",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IDevShareDelSvc
        /// <summary>
        /// Takes the same UserGIdRequestReq type as the QR-code consume call further down; only the
        /// route decides whether the share is deleted or consumed.
        /// </summary>
        public XActionResult DelDevShare(UserGIdRequestReq req)
        {
            return HttpPost($"{SvcBaseAddress}/devshare/del/DelDevShare",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaiting delete; the untyped result reports only the outcome of the removal.
        /// </summary>
        public async Task<XActionResult> DelDevShareAsync(UserGIdRequestReq req)
        {
            return await HttpPost($"{SvcBaseAddress}/devshare/del/DelDevShare",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IDevShareEditSvc
        /// <summary>
        /// Lives under the devshare edit route and expects a ConsumeDevShareRes payload, unlike the
        /// delete call that shares its request type.
        /// </summary>
        public XActionResult<ConsumeDevShareRes> ConsumeDevShareByQrCode(UserGIdRequestReq req)
        {
            return HttpPost<ConsumeDevShareRes>($"{SvcBaseAddress}/devshare/edit/ConsumeDevShareByQrCode",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaiting variant of the QR-code consume call; keep its route and payload type matched
        /// with the blocking one.
        /// </summary>
        public async Task<XActionResult<ConsumeDevShareRes>> ConsumeDevShareByQrCodeAsync(UserGIdRequestReq req)
        {
            return await HttpPost<ConsumeDevShareRes>($"{SvcBaseAddress}/devshare/edit/ConsumeDevShareByQrCode",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IDevShareGetSvc
        /// <summary>
        /// Result payload is a List of DevShare for the device named in the UserDevGIdReq.
        /// </summary>
        public XActionResult<List<DevShare>> GetDevAllShare(UserDevGIdReq req)
        {
            return HttpPost<List<DevShare>>($"{SvcBaseAddress}/devshare/get/GetDevAllShare",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaiting variant returning the same share list.
        /// </summary>
        public async Task<XActionResult<List<DevShare>>> GetDevAllShareAsync(UserDevGIdReq req)
        {
            return await HttpPost<List<DevShare>>($"{SvcBaseAddress}/devshare/get/GetDevAllShare",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IDevAddSvc
        /// <summary>
        /// Posts a BindDevReq to the dev add route and expects a BindDevRes back.
        /// </summary>
        public XActionResult<BindDevRes> BindDevice(BindDevReq req)
        {
            return HttpPost<BindDevRes>($"{SvcBaseAddress}/dev/add/BindDevice",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaiting bind; same route and payload type as the blocking call.
        /// </summary>
        public async Task<XActionResult<BindDevRes>> BindDeviceAsync(BindDevReq req)
        {
            return await HttpPost<BindDevRes>($"{SvcBaseAddress}/dev/add/BindDevice",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IDevEditSvc
        /// <summary>
        /// UpdateName and UpdateInfo both return an XDev payload and differ only in request type
        /// and route.
        /// </summary>
        public XActionResult<XDev> UpdateName(UpdateXDevNameReq req)
        {
            return HttpPost<XDev>($"{SvcBaseAddress}/dev/edit/UpdateName",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaiting rename, posting to the dev edit UpdateName route.
        /// </summary>
        public async Task<XActionResult<XDev>> UpdateNameAsync(UpdateXDevNameReq req)
        {
            return await HttpPost<XDev>($"{SvcBaseAddress}/dev/edit/UpdateName",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }

        /// <summary>
        /// Same shape as UpdateName but posts to the UpdateInfo route.
        /// </summary>
        public XActionResult<XDev> UpdateInfo(UpdateXDevInfoReq req)
        {
            return HttpPost<XDev>($"{SvcBaseAddress}/dev/edit/UpdateInfo",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaiting variant of UpdateInfo.
        /// </summary>
        public async Task<XActionResult<XDev>> UpdateInfoAsync(UpdateXDevInfoReq req)
        {
            return await HttpPost<XDev>($"{SvcBaseAddress}/dev/edit/UpdateInfo",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IDevGetSvc
        /// <summary>
        /// Takes a bare string rather than a request object, so the body is the value placed
        /// between double quotes to form a JSON string literal.
        /// </summary>
        public XActionResult<LoadDevDataRes> LoadUserDev(string userGId)
        {
            // The quotes are added by interpolation with no JSON escaping; a null userGId
            // interpolates as empty text, so the body becomes two quote characters.
            return HttpPost<LoadDevDataRes>($"{SvcBaseAddress}/dev/get/LoadUserDev",
                $"\"{userGId}\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Builds its body the same way as the blocking call; both must change together if the body
        /// format changes.
        /// </summary>
        public async Task<XActionResult<LoadDevDataRes>> LoadUserDevAsync(string userGId)
        {
            return await HttpPost<LoadDevDataRes>($"{SvcBaseAddress}/dev/get/LoadUserDev",
                $"\"{userGId}\"", Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IXDevFIdBindAddSvc
        /// <summary>
        /// The helper is called with XDevFId as its payload type, while the method's declared
        /// return type is the non-generic XActionResult.
        /// </summary>
        public XActionResult AddXDevFIdBind(XDevFIdBind dfBind)
        {
            return HttpPost<XDevFId>($"{SvcBaseAddress}/fidbind/add/AddXDevFIdBind",
                JsonConvert.SerializeObject(dfBind), Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaits the XDevFId-typed helper and returns its result through the non-generic
        /// XActionResult task type.
        /// </summary>
        public async Task<XActionResult> AddXDevFIdBindAsync(XDevFIdBind dfBind)
        {
            return await HttpPost<XDevFId>($"{SvcBaseAddress}/fidbind/add/AddXDevFIdBind",
                JsonConvert.SerializeObject(dfBind), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IXDevFIdBindCheckSvc
        /// <summary>
        /// Uses the untyped helper, so the answer to the binding check is whatever the plain
        /// XActionResult reports.
        /// </summary>
        public XActionResult CheckBindXDevByFId(CheckBindXDevByFIdReq req)
        {
            return HttpPost($"{SvcBaseAddress}/fidbind/check/CheckBindXDevByFId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaiting binding check on the fidbind check route.
        /// </summary>
        public async Task<XActionResult> CheckBindXDevByFIdAsync(CheckBindXDevByFIdReq req)
        {
            return await HttpPost($"{SvcBaseAddress}/fidbind/check/CheckBindXDevByFId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IXDevFIdBindGetSvc
        /// <summary>
        /// The payload is typed as an IList of XDevFIdBind rather than a List, unlike the share
        /// listing.
        /// </summary>
        public XActionResult<IList<XDevFIdBind>> GetXDevFIdBindByDevGId(UserDevGIdReq req)
        {
            return HttpPost<IList<XDevFIdBind>>($"{SvcBaseAddress}/fidbind/get/GetXDevFIdBindByDevGId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaiting variant returning the same IList payload.
        /// </summary>
        public async Task<XActionResult<IList<XDevFIdBind>>> GetXDevFIdBindByDevGIdAsync(UserDevGIdReq req)
        {
            return await HttpPost<IList<XDevFIdBind>>($"{SvcBaseAddress}/fidbind/get/GetXDevFIdBindByDevGId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IXDevFIdAddSvc
        /// <summary>
        /// A single route, AddOrUpdateXDevFId, serves both adding and updating; the returned
        /// XDevFId is the record the remote side sends back.
        /// </summary>
        public XActionResult<XDevFId> AddOrUpdateXDevFId(AddXDevFIdReq req)
        {
            return HttpPost<XDevFId>($"{SvcBaseAddress}/fid/add/AddOrUpdateXDevFId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaiting add-or-update; keep the route in step with the blocking call.
        /// </summary>
        public async Task<XActionResult<XDevFId>> AddOrUpdateXDevFIdAsync(AddXDevFIdReq req)
        {
            return await HttpPost<XDevFId>($"{SvcBaseAddress}/fid/add/AddOrUpdateXDevFId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IXDevFIdGetSvc
        /// <summary>
        /// GetXDevFId and GetXDevFIdByDevGId both return one XDevFId but take different request
        /// types and hit different routes under fid get.
        /// </summary>
        public XActionResult<XDevFId> GetXDevFId(CheckXDevFIdReq req)
        {
            return HttpPost<XDevFId>($"{SvcBaseAddress}/fid/get/GetXDevFId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaiting lookup by CheckXDevFIdReq.
        /// </summary>
        public async Task<XActionResult<XDevFId>> GetXDevFIdAsync(CheckXDevFIdReq req)
        {
            return await HttpPost<XDevFId>($"{SvcBaseAddress}/fid/get/GetXDevFId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }

        /// <summary>
        /// Looks the identifier up from a UserDevGIdReq instead of a CheckXDevFIdReq.
        /// </summary>
        public XActionResult<XDevFId> GetXDevFIdByDevGId(UserDevGIdReq req)
        {
            return HttpPost<XDevFId>($"{SvcBaseAddress}/fid/get/GetXDevFIdByDevGId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaiting variant of the lookup by UserDevGIdReq.
        /// </summary>
        public async Task<XActionResult<XDevFId>> GetXDevFIdByDevGIdAsync(UserDevGIdReq req)
        {
            return await HttpPost<XDevFId>($"{SvcBaseAddress}/fid/get/GetXDevFIdByDevGId",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion

        #region IUserDevDelSvc
        /// <summary>
        /// Takes the same UserDevGIdReq as UserDelRelationShipWithDev below but posts to the
        /// userdev del route; the two are not interchangeable, since each reaches its own endpoint.
        /// </summary>
        public XActionResult DelUserDev(UserDevGIdReq req)
        {
            return HttpPost($"{SvcBaseAddress}/userdev/del/DelUserDev",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaiting delete; only the outcome is returned.
        /// </summary>
        public async Task<XActionResult> DelUserDevAsync(UserDevGIdReq req)
        {
            return await HttpPost($"{SvcBaseAddress}/userdev/del/DelUserDev",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion


        #region ICustomerMVActionWaveSvc
        /// <summary>
        /// Has no parameters, so the body is an empty string still labelled application/json.
        /// </summary>
        public XActionResult<Dictionary<uint, CustomerModelActionWave>> GetAllActionWave()
        {
            // The payload maps uint keys to CustomerModelActionWave entries.
            return HttpPost<Dictionary<uint, CustomerModelActionWave>>($"{SvcBaseAddress}/wave/CustomerMVActionWave/GetAllActionWave",
                "", Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaiting variant; also sends an empty body.
        /// </summary>
        public async Task<XActionResult<Dictionary<uint, CustomerModelActionWave>>> GetAllActionWaveAsync()
        {
            return await HttpPost<Dictionary<uint, CustomerModelActionWave>>($"{SvcBaseAddress}/wave/CustomerMVActionWave/GetAllActionWave",
                "", Encoding.UTF8, "application/json", 30000);
        }


        /// <summary>
        /// The payload element is Action_T_Wave closed over XRawWave; GetSequareWaves uses the same
        /// request type with SequareWave as the element type instead.
        /// </summary>
        public XActionResult<List<Action_T_Wave<XRawWave>>> GetRawWaves(GetCustomerMVActionWaveReq req)
        {
            return HttpPost<List<Action_T_Wave<XRawWave>>>($"{SvcBaseAddress}/wave/CustomerMVActionWave/GetRawWaves",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaiting raw-wave fetch; same route and generic payload type as the blocking call.
        /// </summary>
        public async Task<XActionResult<List<Action_T_Wave<XRawWave>>>> GetRawWavesAsync(GetCustomerMVActionWaveReq req)
        {
            return await HttpPost<List<Action_T_Wave<XRawWave>>>($"{SvcBaseAddress}/wave/CustomerMVActionWave/GetRawWaves",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }


        /// <summary>
        /// Same request as the raw-wave call but a different route and element type.
        /// </summary>
        public XActionResult<List<Action_T_Wave<SequareWave>>> GetSequareWaves(GetCustomerMVActionWaveReq req)
        {
            return HttpPost<List<Action_T_Wave<SequareWave>>>($"{SvcBaseAddress}/wave/CustomerMVActionWave/GetSequareWaves",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaiting variant of the SequareWave fetch.
        /// </summary>
        public async Task<XActionResult<List<Action_T_Wave<SequareWave>>>> GetSequareWavesAsync(GetCustomerMVActionWaveReq req)
        {
            return await HttpPost<List<Action_T_Wave<SequareWave>>>($"{SvcBaseAddress}/wave/CustomerMVActionWave/GetSequareWaves",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion


        #region IXDevDataSvc
        /// <summary>
        /// Returns a List of strings from the xdevdata RequestGIds route, built from the serialized
        /// RequestGIdsReq.
        /// </summary>
        public XActionResult<List<string>> RequestGIds(RequestGIdsReq req)
        {
            return HttpPost<List<string>>($"{SvcBaseAddress}/xdevdata/RequestGIds",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }
        /// <summary>
        /// Awaiting variant of RequestGIds.
        /// </summary>
        public async Task<XActionResult<List<string>>> RequestGIdsAsync(RequestGIdsReq req)
        {
            return await HttpPost<List<string>>($"{SvcBaseAddress}/xdevdata/RequestGIds",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        /// <summary>
        /// Posts a UserDevGIdReq to the xdevdata route rather than the userdev del route used by
        /// DelUserDev.
        /// </summary>
        public XActionResult UserDelRelationShipWithDev(UserDevGIdReq req)
        {
            return HttpPost($"{SvcBaseAddress}/xdevdata/UserDelRelationShipWithDev",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Awaiting variant; untyped result.
        /// </summary>
        public async Task<XActionResult> UserDelRelationShipWithDevAsync(UserDevGIdReq req)
        {
            return await HttpPost($"{SvcBaseAddress}/xdevdata/UserDelRelationShipWithDev",
                JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }
        #endregion
        /// <summary>
        /// The settings dictionary goes straight to the base constructor, and Preheat runs before
        /// the constructor returns, so any cost it carries falls on whoever creates the proxy.
        /// </summary>
        public XDevDataSvcProxy(Dictionary<string, string> pas) : base(pas)
        {
            Preheat();
        }
    }
}
