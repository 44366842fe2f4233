/*
 * Holds the app's single shared data hub. The hub is built lazily behind a lock and wires together
 * a logger from DependencyService, a local store, two encryption services that share one device
 * key table, caches for login info, system config and devices, and the HTTP host for the user and
 * device APIs. On construction it puts the last saved JWT back into the host, so calls after a
 * restart carry it. Each async account or device method calls the cloud first and updates local
 * caches only when the result code C is non-negative. Failures come back as an Error whose No
 * holds the server code or COMMON_TASK_EXCEPTION; exceptions are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ns.lib.common;
using ns.lib.common.encrypt;
using ns.lib.validation.no;
using ns.garsator.encrypt;
using ns.tellania.cmn.error;
using ns.tellania.usermng.req;
using ns.tellania.xplatformauth.req;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.dev;
using Xamarin.Forms;
using garsator.app.elsalin.Data.Auth;
using garsator.app.elsalin.Data.Config;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Host;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Service;
using garsator.xdev.bt.Encrypt;

namespace garsator.app.elsalin.Data
{
    /// <summary>
    /// The app's hub: logger, local caches, device manager, cloud proxies and the device key table.
    /// Built on first use; IMyLog and IApplicationService must be registered by then.
    /// </summary>
    public class DataContext
    {
        // 设备密钥表: 8 行, 每行 16 字节
        protected static readonly byte[] XDevKeyTable = new byte[]
        {
            0x17, 0x85, 0x56, 0x14, 0xae, 0x7e, 0xa0, 0x22, 0x03, 0x5b, 0xee, 0xca, 0x80, 0xe3, 0x5b, 0x6f,
            0xf3, 0xc1, 0xdf, 0x5f, 0x49, 0x7e, 0x2a, 0x19, 0xa2, 0x27, 0xbd, 0xbf, 0xe0, 0x2c, 0xdd, 0x2d,
            0x03, 0x0c, 0x71, 0x2f, 0xa3, 0xe1, 0x85, 0x81, 0xdd, 0x20, 0xfc, 0x28, 0x73, 0x09, 0xef, 0x60,
            0x48, 0x34, 0x64, 0xd4, 0x8e, 0x19, 0xdd, 0x30, 0x32, 0xe3, 0x1e, 0x81, 0xd0, 0xf8, 0x9d, 0x80,
            0x5b, 0xa7, 0xde, 0x96, 0x1a, 0xe4, 0x2a, 0x13, 0x61, 0x56, 0x52, 0xdf, 0xc0, 0x06, 0x08, 0x47,
            0xc2, 0x9d, 0x09, 0x3f, 0x94, 0x8f, 0x6a, 0xc7, 0x1c, 0x29, 0x4a, 0xf0, 0x97, 0x4e, 0x6d, 0xf5,
            0xa2, 0x7f, 0x79, 0xda, 0xb7, 0x07, 0xfb, 0x2a, 0x10, 0x90, 0x34, 0x1f, 0xc6, 0x99, 0xf8, 0x86,
            0x65, 0x6c, 0x4b, 0x7a, 0x58, 0x56, 0x89, 0xc1, 0xe8, 0x1f, 0x60, 0xb8, 0xc7, 0x61, 0xfd, 0xa0,
        };
        /// <summary>
        /// Row count handed together with XDevKeyTable to both encryption services; with 16-byte
        /// rows it agrees with the table's 128 bytes.
        /// </summary>
        protected const byte XDevKeyTableRows = 8;

        // 注册来源(from): head "App", item "elsalin"
        protected const string AppFrom = "App,elsalin;";

        private static readonly object _instanceLock = new object();
        private static DataContext _instance;
        public static DataContext Instance
        {
            get
            {
                // The lock makes concurrent first reads construct only one DataContext; every
                // later read still takes the lock before returning the instance.
                lock (_instanceLock)
                {
                    if (null == _instance)
                    {
                        _instance = new DataContext();
                    }
                    return _instance;
                }
            }
        }

        protected IMyLog logger;
        public IMyLog Logger { get { return logger; } }
        protected IStorageService storeSvc;
        protected AuthInfoCache authInfoCache;
        public AuthInfoCache AuthInfoCache { get { return authInfoCache; } }
        protected SystemConfigMange systemConfigManage;
        public SystemConfigMange SystemConfigManage { get { return systemConfigManage; } }
        protected XDevManage devInfoMng;
        public XDevManage DevInfoMng { get { return devInfoMng; } }
        protected NetHostSite netHostSite;
        public NetHostSite NetHostSite { get { return netHostSite; } }
        protected IXDevTableEncrypt xdevTableMaskSvc;
        public IXDevTableEncrypt XDevTableMaskSvc { get { return xdevTableMaskSvc; } }
        protected IBleConnectorEncrypt bleConnectorEncryptSvc;
        public IBleConnectorEncrypt BleConnectorEncryptSvc { get { return bleConnectorEncryptSvc; } }

        /// <summary>
        /// Order matters: logger and storeSvc are created first because the caches and device
        /// manager take them, and netHostSite must exist before the saved token is applied to it.
        /// </summary>
        protected DataContext()
        {
            logger = DependencyService.Get<IMyLog>();
            storeSvc = new LocalStoreService();
            // Both services get the same table and row count, so table masking and BLE connector
            // encryption work from one key set.
            xdevTableMaskSvc = new XDevTableMaskService(XDevKeyTable, XDevKeyTableRows);
            bleConnectorEncryptSvc = new garsator.xdev.bt.Connector.XDevBleConnectorEncrypt(XDevKeyTable, XDevKeyTableRows);
            authInfoCache = new AuthInfoCache(logger, storeSvc);
            systemConfigManage = new SystemConfigMange(logger, storeSvc);
            devInfoMng = new XDevManage(logger, storeSvc, DependencyService.Get<IApplicationService>());
            netHostSite = new NetHostSite(logger, new HttpProxyHooks(), DataConfig.UserApiSvcBaseAddr, DataConfig.XDevApiSvcBaseAddr);

            // 恢复上次登录的令牌
            string token = authInfoCache.Get()?.JwtToken;
            // An empty or missing token leaves the host without one until Login calls UpdateToken.
            if (!string.IsNullOrEmpty(token))
            {
                netHostSite.UpdateToken(token);
            }
        }

        public string GetXUserGId()
        {
            // Null when no login is cached or the cached record has no user; MeView treats null or
            // empty as logged out.
            return AuthInfoCache.Get()?.User?.GId;
        }

        public string GetAppFrom()
        {
            return AppFrom;
        }

        /// <summary>
        /// "&lt;area code&gt; &lt;number&gt;", the area code 86 when none is given.
        /// </summary>
        public string GetFullPhoneNo(string areaCode, string no)
        {
            // Example: ("", "123") gives "86 123" and ("852", "5555") gives "852 5555"; a null no
            // leaves only the code and a space.
            return $"{(string.IsNullOrEmpty(areaCode) ? "86" : areaCode)} {no}";
        }

        public List<PhoneNoValidationItem> GetPhoneNoValidationCfg()
        {
            // Builds a fresh list on each call, so callers may change it freely; only mainland
            // numbers are described: exactly 11 digits beginning with "1".
            return new List<PhoneNoValidationItem>()
            {
                new PhoneNoValidationItem()
                {
                    CR = "CN",
                    Desc = "中国",
                    CRCode = "86",
                    NoMinLen = 11,
                    NoMaxLen = 11,
                    NoPrefixes = new List<string>() { "1" }
                }
            };
        }

        /// <summary>
        /// Base64 of the json, masked and encrypted with the server's public key.
        /// </summary>
        public string PackAuth(IMyLog logger, string json, string pk)
        {
            try
            {
                // The JSON is encoded as UTF-8 and encrypted under pk by XDREncrypt with an
                // XDMask, and the bytes become Base64 for transport. Errors go to the passed
                // logger, which may be null, and are rethrown to the caller.
                byte[] enArr = new XDREncrypt(new XDMask()).Encrypt(pk, Encoding.UTF8.GetBytes(json));
                return Convert.ToBase64String(enArr);
            }
            catch (Exception e)
            {
                logger?.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Two round trips: GetLoginInfoAsync supplies the server's public key PK, and that key
        /// packs the actual login request.
        /// </summary>
        public async Task<Error> Login(string areaCode, string no, string pwd, byte savePwd)
        {
            Error err = new Error();
            try
            {
                var userApi = NetHostSite.UserApiSvrProxy;
                string from = GetAppFrom();
                var infoRet = await userApi.GetLoginInfoAsync(from);
                // A negative C is a server failure; its code is returned unchanged in err.No and
                // nothing local changes.
                if (infoRet.C < 0)
                {
                    err.No = infoRet.C;
                    Logger.Error($"get login info failed {infoRet.C}");
                    return err;
                }

                // The password leaves the app only as Md5Encrypt64(pwd), next to the full "code
                // number" string and a millisecond timestamp.
                string authJson = JsonConvert.SerializeObject(new NoPwdAuthReq(GetFullPhoneNo(areaCode, no), Md5Encrypt.Md5Encrypt64(pwd), TimeHelper.GetNowTimeStampInMs()));
                var loginRet = await userApi.LoginByNoAsync(new LoginReq(from, PackAuth(Logger, authJson, infoRet.M.PK)));
                if (loginRet.C < 0)
                {
                    err.No = loginRet.C;
                    Logger.Error($"login by no failed {loginRet.C}");
                    return err;
                }

                // The token reaches the host before the cache is written, so later proxy calls
                // carry it even if storing the AuthInfo throws.
                NetHostSite.UpdateToken(loginRet.M.Token);

                AuthInfo authInfo = new AuthInfo();
                // With savePwd 0 the password field is default(String), which is null, so only the
                // number and the flag are remembered.
                authInfo.LocalUPS = savePwd > 0 ? new LocalUserPwdSet(no, pwd, savePwd) : new LocalUserPwdSet(no, default(String), savePwd);
                authInfo.JwtToken = loginRet.M.Token;
                authInfo.LoginedTms = TimeHelper.GetNowTimeStampInMs();
                authInfo.User = loginRet.M.User;
                AuthInfoCache.Set(authInfo);
            }
            catch (Exception e)
            {
                // Any exception, including one rethrown by PackAuth, ends as COMMON_TASK_EXCEPTION
                // (-999); on success err stays as new Error() produced it.
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }
            return err;
        }

        /// <summary>
        /// Ends the session on the server when one is valid, then clears the local login info
        /// (with clearAll also the remembered number and password).
        /// </summary>
        public async Task<Error> Logout(bool clearAll)
        {
            Error err = new Error();
            try
            {
                // Server calls happen only while the cache holds a valid login.
                // VerifySelfTokenAsync supplies the session id that LogoutAsync needs, and err.No
                // ends with the last server code.
                if (AuthInfoCache.IsLoginValid())
                {
                    var userApi = NetHostSite.UserApiSvrProxy;
                    var tokenRet = await userApi.VerifySelfTokenAsync();
                    err.No = tokenRet.C;
                    if (tokenRet.C >= 0 && null != tokenRet.M)
                    {
                        var ret = await userApi.LogoutAsync(tokenRet.M.Sid);
                        err.No = ret.C;
                    }
                }
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }

            // Local clearing runs whatever the server or an exception did, so the user is logged
            // out locally even when offline.
            if (clearAll)
            {
                AuthInfoCache.ClearAll();
            }
            else
            {
                AuthInfoCache.ClearLoginInfo();
            }
            return err;
        }

        public async Task<Error> ModifyPassword(string userGId, string oldPwd, string newPwd)
        {
            Error err = new Error();
            try
            {
                // Same key exchange as Login: fetch PK, then pack both passwords as MD5 together
                // with from and a timestamp.
                var userApi = NetHostSite.UserApiSvrProxy;
                string from = GetAppFrom();
                var infoRet = await userApi.GetLoginInfoAsync(from);
                if (infoRet.C < 0)
                {
                    err.No = infoRet.C;
                    Logger.Error($"get login info failed {infoRet.C}");
                    return err;
                }

                string json = JsonConvert.SerializeObject(new ChangePwdReq(userGId, Md5Encrypt.Md5Encrypt64(oldPwd), Md5Encrypt.Md5Encrypt64(newPwd), from, TimeHelper.GetNowTimeStampInMs()));
                var ret = await userApi.ChangePasswordAsync(PackAuth(Logger, json, infoRet.M.PK));
                // The server code is returned unchanged; no local state changes, so the cached
                // token and any saved password stay as they were.
                err.No = ret.C;
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }
            return err;
        }

        /// <summary>
        /// Replaces the local device data with the user's data on the server.
        /// </summary>
        public async Task<Error> SyncDevData()
        {
            Error err = new Error();
            try
            {
                string userGId = GetXUserGId();
                // Without a cached user GId no request is made, and USERAPI_SERVER_NO_NOT_EXISTS
                // is returned instead.
                if (string.IsNullOrEmpty(userGId))
                {
                    err.No = (int)XRespErr.USERAPI_SERVER_NO_NOT_EXISTS;
                    return err;
                }

                var ret = await NetHostSite.XDevDataSvc.LoadUserDevAsync(userGId);
                if (ret.C < 0)
                {
                    err.No = ret.C;
                    Logger.Error($"load user dev failed {ret.C}");
                    return err;
                }
                // XDevDataReload receives the whole server result, so local device data is
                // replaced only after a successful load.
                DevInfoMng.XDevDataReload(ret.M);
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }
            return err;
        }

        /// <summary>
        /// code is "+devShare:1;" followed by the share's GId in Base64.
        /// </summary>
        public async Task<Error> ConsumeDevShareCode(string code)
        {
            Error err = new Error();
            try
            {
                // Everything after the first ';' is Base64-decoded as UTF-8; with no ';' IndexOf
                // gives -1 and the whole code is decoded. Example: "+devShare:1;QUJD" yields
                // "ABC". A null code or bad Base64 throws and ends as COMMON_TASK_EXCEPTION.
                string shareGId = Encoding.UTF8.GetString(Convert.FromBase64String(code.Substring(code.IndexOf(';') + 1)));
                var ret = await NetHostSite.XDevDataSvc.ConsumeDevShareByQrCodeAsync(new UserGIdRequestReq(GetXUserGId(), shareGId));
                if (ret.C < 0)
                {
                    err.No = ret.C;
                    Logger.Error($"consume dev share failed {ret.C}");
                    return err;
                }
                // From here err carries the local result of adding the shared device, not the
                // server code.
                err = DevInfoMng.ConsumeDevShare(ret.M);
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }
            return err;
        }

        public async Task<Error> ChangeDeviceName(string devGId, string name)
        {
            Error err = new Error();
            try
            {
                // The name changes on the server first; the local name changes only when C is
                // non-negative, and the local result becomes the return value.
                var ret = await NetHostSite.XDevDataSvc.UpdateNameAsync(new UpdateXDevNameReq(GetXUserGId(), devGId, name));
                if (ret.C < 0)
                {
                    err.No = ret.C;
                    Logger.Error($"update dev name failed {ret.C}");
                    return err;
                }
                err = DevInfoMng.UpdateDeviceName(devGId, name);
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }
            return err;
        }

        public async Task<Error> DelRelationShipWithDev(string devGId)
        {
            Error err = new Error();
            try
            {
                var ret = await NetHostSite.XDevDataSvc.UserDelRelationShipWithDevAsync(new UserDevGIdReq(GetXUserGId(), devGId));
                if (ret.C < 0)
                {
                    err.No = ret.C;
                    Logger.Error($"del relationship with dev failed {ret.C}");
                    return err;
                }
                // The local entry is deleted only after the server drops the relationship, and the
                // avatar goes only when that local delete succeeds.
                err = DevInfoMng.DeleteDevice(devGId);
                if (err.IsSuccess())
                {
                    DevInfoMng.DeleteDeviceAvator(devGId);
                }
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }
            return err;
        }

        /// <summary>
        /// Fetches the version file (JSON AppNewVersionInfo) with a plain HTTP GET; blocks, so
        /// callers run it off the UI thread.
        /// </summary>
        public Error AndroiGetNewVersionInfo(string url, ref AppNewVersionInfo info)
        {
            Error err = new Error();
            try
            {
                // A new HttpClient per call, disposed by using; each .Result waits on the calling
                // thread.
                using (var client = new HttpClient())
                {
                    var rsp = client.GetAsync(url).Result;
                    // A non-success status returns HttpFailed and leaves info as the caller passed
                    // it; info is assigned only after a successful GET.
                    if (!rsp.IsSuccessStatusCode)
                    {
                        err.No = (int)CmnErrCode.HttpFailed;
                        Logger.Error($"get {url} failed {(int)rsp.StatusCode}");
                        return err;
                    }
                    info = JsonConvert.DeserializeObject<AppNewVersionInfo>(rsp.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }
            return err;
        }
    }
}
