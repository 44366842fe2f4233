using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using elsalin.Server;
using garsator.shareclass;
using Newtonsoft.Json;
using ns.garsator.encrypt;
using ns.lib.common.encrypt;
using ns.proxy.userapi.http;
using ns.proxy.xdevdata.http;
using ns.tellania.thirdsms.res;
using ns.tellania.usermng.req;
using ns.tellania.xdevdata.req;
using ns.tellania.xplatformauth.req;
using ns.tellania.xregist;
using ns.tellania.xregist.req;
using ns.tellania.xregist.res;
using Xunit;

namespace elsalin.Tests.Server
{
    public class ServerTests
    {
        const string From = "App,elsalin;";
        static readonly XDREncrypt Enc = new XDREncrypt(new XDMask());

        static string Pack(object o, string pk) => Convert.ToBase64String(Enc.Encrypt(pk, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o))));

        static byte[] Xor(byte[] b, byte[] tab) => b.Select((x, i) => (byte)(x ^ tab[i % tab.Length])).ToArray();

        static T Proxy<T>(string svc, string api, string sub) where T : ns.proxy.cmn.http.BaseHttpProxy
        {
            var p = (T)Activator.CreateInstance(typeof(T), new Dictionary<string, string> { { "svcBaseAddress", svc + api + sub } });
            p.TransSvc = new BasicTransClntCore(null, Enc, svc + api + "/trans/BasicTrans/GetBasicTransInfo");
            return p;
        }

        // Register by number with the SMS code, log in, bind a device and list it, all through the
        // proxies and the basic transaction.
        [Fact]
        public async Task RegisterLoginBindAndListDevices()
        {
            using var svr = CloudServer.Start(0);
            var user = Proxy<UserApiSvrProxy>(svr.BaseAddress, "/api/userapi", "");
            var xdev = Proxy<XDevDataSvcProxy>(svr.BaseAddress, "/api/xdevapi", "/xdevdata");
            string no = "86 13800000001", pwd = Md5Encrypt.Md5Encrypt64("secret");
            Assert.Equal(0, (await user.IsPhoneNoUsedAsync(no)).M);

            var info = JsonConvert.DeserializeObject<XRegGetRegInfoRes>(Encoding.UTF8.GetString(Enc.Unmask(Convert.FromBase64String((await user.GetInfoAsync(From)).M))));
            var auth = new XRegReqVerifyCodeAuth { Ver = "1.0", No = no, Operation = XRegistVerifyCodeOperation.NoRegist, From = From };
            string authB64 = Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(auth)), info.Tab));
            var sms = await user.RequestSmsVerifyCodeAsync(Pack(new XRegReqSmsVerCodeReq(123456, authB64, info.Tms), info.PK));
            var seq = JsonConvert.DeserializeObject<RequestVerifyCodeRes>(Encoding.UTF8.GetString(Xor(Convert.FromBase64String(sms.M), info.Tab)));
            var reg = new XRegNoRegistReq { SeqGId = seq.SeqGId, Code = svr.LastSmsCode(no), No = no, Pwd = pwd, From = From, Tms = info.Tms };
            Assert.Equal(0, (await user.NoRegistAsync(Pack(reg, info.PK))).C);
            Assert.Equal(-31193, (await user.NoRegistAsync(Pack(reg, info.PK))).C);

            var li = (await user.GetLoginInfoAsync(From)).M;
            Assert.Equal(-31191, (await user.LoginByNoAsync(new LoginReq(From, Pack(new NoPwdAuthReq(no, "x", li.Tms), li.PK)))).C);
            var login = (await user.LoginByNoAsync(new LoginReq(From, Pack(new NoPwdAuthReq(no, pwd, li.Tms), li.PK)))).M;
            Assert.Equal(no, login.User.NoLink.No);

            string gid = login.User.GId;
            Assert.Equal(-31394, (await xdev.LoadUserDevAsync(gid)).C);
            xdev.AddHeaders(new Dictionary<string, string> { { "Authorization", "Bearer " + login.Token } });
            var bindInfo = new BindDevInfo { Name = "bike", From = From, Token = new List<byte> { 1, 2, 3, 4, 5, 6, 7, 8 }, Model = 6, SwVer = 1 };
            string request = Convert.ToBase64String(new XDMask().Mask(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(bindInfo))));
            var bound = await Task.Run(() => xdev.BindDevice(new BindDevReq(gid, request)));
            Assert.Equal(bound.M.Dev.GId, bound.M.UserDev.DevGId);

            var list = (await xdev.LoadUserDevAsync(gid)).M;
            Assert.Equal("bike", list.DevList.Single().Name);
            Assert.Equal(gid, list.UserDevList.Single().UserGId);
        }
    }
}
