// Stands in for the cloud service: an in-memory server on 127.0.0.1 for the routes the app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ns.garsator.encrypt;
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata;
using ns.tellania.xpfapi.cmn;
using ns.tellania.xpfapi.cmn.config;
using ns.tellania.xpfapi.cmn.req;
using ns.tellania.xpfapi.cmn.res;
using ns.tellania.xpfapi.cmn.trans;
using ns.tellania.xpfapi.cmn.trans.basic;

namespace elsalin.Server
{
    /// <summary>
    /// Start: `dotnet run --project stubs/Server -- 5080`. In tests: `using var svr = CloudServer.Start(0)`
    /// (0 = a free port), then svr.BaseAddress and svr.LastSmsCode(no).
    /// </summary>
    public class CloudServer : IDisposable
    {
        public const string UserApi = "/api/userapi";
        public const string XDevData = "/api/xdevapi/xdevdata";
        public const string KeyRoute = "/trans/BasicTrans/GetBasicTransInfo";

        protected WebApplication app;
        protected BasicTransSvrCore trans;
        protected UserSvc userSvc;
        protected XDevSvc xdevSvc;
        protected Dictionary<string, Route> routes;

        public string BaseAddress { get; protected set; }

        public static void Main(string[] args)
        {
            // The contract classes read their configuration relative to the current directory.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            using (CloudServer svr = Start(args.Length > 0 ? int.Parse(args[0]) : 5080))
            {
                Console.WriteLine($"cloud service stand-in on {svr.BaseAddress} (ELSALIN_SVC={svr.BaseAddress})");
                svr.app.WaitForShutdown();
            }
        }

        public static CloudServer Start(int port)
        {
            var svr = new CloudServer();
            svr.Run(port);
            return svr;
        }

        public string LastSmsCode(string no)
        {
            lock (userSvc)
            {
                return userSvc.LastSmsCode(no);
            }
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }

        protected void Run(int port)
        {
            XBasicTransSvrCfg cfg;
            using (RSA rsa = RSA.Create(2048))
            {
                cfg = new XBasicTransSvrCfg { GetInfoPath = KeyRoute, PrivateKey = rsa.ToXmlString(true), PublicKey = rsa.ToXmlString(false), KExpireMs = 24 * 3600 * 1000 };
            }
            var encrypt = new XDREncrypt(new XDMask());
            trans = new BasicTransSvrCore(cfg, encrypt);
            userSvc = new UserSvc(cfg, encrypt);
            xdevSvc = new XDevSvc(XDevDataConfig.LoadFromJsonFile(Path.Combine(AppContext.BaseDirectory, "ns.tellania.xdevdata.config/xdev.data.config.json")),
                new XDMask(), Path.Combine(AppContext.BaseDirectory, "ns.tellania.xdevdata.config/customer.waves.json"));
            AddRoutes();

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
            app = builder.Build();
            app.MapPost(UserApi + KeyRoute, GetBasicTransInfo);
            app.MapPost("/api/xdevapi" + KeyRoute, GetBasicTransInfo);
            app.MapGet("/app/{pkg}/{os}/version.json", GetVersionFile);
            app.MapPost("/api/{**rest}", Handle);
            app.StartAsync().GetAwaiter().GetResult();
            BaseAddress = app.Urls.First();
        }

        protected void AddRoutes()
        {
            UserSvc u = userSvc;
            XDevSvc x = xdevSvc;
            routes = new Dictionary<string, Route>
            {
                { UserApi + "/UserApiToken/VerifySelfToken", new Route(true, u.VerifySelfToken) },
                { UserApi + "/UserApiUser/SelfUnregist", new Route(true, u.SelfUnregist) },
                { UserApi + "/usermng/checkuser/IsPhoneNoUsed", new Route(false, u.IsPhoneNoUsed) },
                { UserApi + "/usermng/edituser/ChangePassword", new Route(true, u.ChangePassword) },
                { UserApi + "/usermng/edituser/SetPasswordByNo", new Route(true, u.SetPasswordByNo) },
                { UserApi + "/xplatformauth/jwt/Login/GetLoginInfo", new Route(false, u.GetLoginInfo) },
                { UserApi + "/xplatformauth/jwt/Login/LoginByNo", new Route(false, u.LoginByNo) },
                { UserApi + "/xplatformauth/jwt/Login/Logout", new Route(false, u.Logout) },
                { UserApi + "/xregist/password/ResetPasswordBySmsVerifyCode", new Route(false, u.ResetPasswordBySmsVerifyCode) },
                { UserApi + "/xregist/regist/NoRegist", new Route(false, u.NoRegist) },
                { UserApi + "/xregist/verifycode/GetInfo", new Route(false, u.GetInfo) },
                { UserApi + "/xregist/verifycode/RequestSmsVerifyCode", new Route(false, u.RequestSmsVerifyCode) },
                { XDevData + "/devshare/add/AddDevShare", new Route(true, x.AddDevShare) },
                { XDevData + "/devshare/del/DelDevShare", new Route(true, x.DelDevShare) },
                { XDevData + "/devshare/edit/ConsumeDevShareByQrCode", new Route(true, x.ConsumeDevShareByQrCode) },
                { XDevData + "/devshare/get/GetDevAllShare", new Route(true, x.GetDevAllShare) },
                { XDevData + "/dev/add/BindDevice", new Route(true, x.BindDevice) },
                { XDevData + "/dev/edit/UpdateName", new Route(true, x.UpdateName) },
                { XDevData + "/dev/get/LoadUserDev", new Route(true, x.LoadUserDev) },
                { XDevData + "/fid/add/AddOrUpdateXDevFId", new Route(true, x.AddOrUpdateXDevFId) },
                { XDevData + "/fid/get/GetXDevFIdByDevGId", new Route(true, x.GetXDevFIdByDevGId) },
                { XDevData + "/wave/CustomerMVActionWave/GetRawWaves", new Route(true, x.GetRawWaves) },
                { XDevData + "/wave/CustomerMVActionWave/GetSequareWaves", new Route(true, x.GetSequareWaves) },
                // the proxy's base already ends in xdevdata
                { XDevData + "/xdevdata/UserDelRelationShipWithDev", new Route(true, x.UserDelRelationShipWithDev) },
            };
        }

        /// <summary>
        /// The key fetch: plain, answers the public key as an RSA XML key string.
        /// </summary>
        protected IResult GetBasicTransInfo()
        {
            GetXBasicTransRes res = null;
            Error err = trans.GetInfo(new GetXBasicTransReq(), ref res);
            return Results.Text(JsonConvert.SerializeObject(new XActionResult<GetXBasicTransRes>(err.No, err.Desc ?? "", res)), "application/json", Encoding.UTF8);
        }

        /// <summary>
        /// The app's update check; the file is ELSALIN_VERSION_FILE or app.version.json beside the server.
        /// </summary>
        protected IResult GetVersionFile()
        {
            string file = Environment.GetEnvironmentVariable("ELSALIN_VERSION_FILE") ?? Path.Combine(AppContext.BaseDirectory, "app.version.json");
            return Results.Text(JToken.Parse(File.ReadAllText(file), new JsonLoadSettings { CommentHandling = CommentHandling.Ignore }).ToString(Formatting.None), "application/json", Encoding.UTF8);
        }

        /// <summary>
        /// Restores the request, runs its route and answers transformed with the request's k;
        /// a request that cannot be restored gets a plain error.
        /// </summary>
        protected async Task Handle(HttpContext ctx)
        {
            Route route;
            if (!routes.TryGetValue(ctx.Request.Path.Value, out route))
            {
                ctx.Response.StatusCode = StatusCodes.Status404NotFound;
                return;
            }
            string body;
            using (var sr = new StreamReader(ctx.Request.Body, Encoding.UTF8))
            {
                body = await sr.ReadToEndAsync();
            }
            string head = ctx.Request.Headers[GarsatorTransDef.TransKeyName];
            string prefix = GarsatorTransDef.TransHeaderPrefixBasic + " ";
            XBasicTransSvrContext transCtx = null;
            string plain = null;
            Error err = new Error();
            if (string.IsNullOrEmpty(head))
            {
                err.No = (int)GarsatorApiCmnErrCode.ApiNotContainTransScheme;
            }
            else if (!head.StartsWith(prefix))
            {
                err.No = (int)GarsatorApiCmnErrCode.ApiTransSchSvrNotSurpport;
            }
            else
            {
                err = trans.Restore(head.Substring(prefix.Length), body, ref plain, ref transCtx);
            }
            XActionResult rslt = err.IsSuccess() ? Invoke(route, plain, ctx.Request.Headers.Authorization) : new XActionResult(err.No);
            string json = JsonConvert.SerializeObject(rslt);
            if (transCtx != null)
            {
                string transHead = null, transed = null;
                trans.Transform(transCtx, json, ref transHead, ref transed);
                ctx.Response.Headers[GarsatorTransDef.TransKeyName] = transHead;
                json = transed;
            }
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(json);
        }

        protected XActionResult Invoke(Route route, string plain, string authorization)
        {
            var call = new Call { Body = plain };
            // One lock for the whole store: users and devices change together.
            lock (userSvc)
            {
                try
                {
                    int no = route.NeedLogin ? userSvc.CheckToken(authorization, call) : 0;
                    return no < 0 ? new XActionResult(no) : route.Handle(call);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return new XActionResult((int)CmnErrCode.Exception);
                }
            }
        }
    }
}
