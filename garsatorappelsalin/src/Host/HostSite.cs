/*
 * Builds the two HTTP proxies the app uses, one for the user API and one for device data. Each
 * gets its own transaction client plus the shared log and hook objects. The device-data proxy is
 * rooted at an xdevdata subpath, while both transaction clients sit under their respective API
 * bases. UpdateToken later stamps one bearer token onto both proxies. BleHostSite holds nothing.
 */
using ns.tellania.xpfapi.cmn.trans.basic;
using ns.lib.common;
using ns.proxy.cmn.http;
using ns.proxy.userapi.http;
using ns.garsator.encrypt;
using System.Collections.Generic;
using System.IO;
using garsator.shareclass;

namespace garsator.app.elsalin.Host
{
    public class BleHostSite
    {
        public BleHostSite() { }
    }
    public class NetHostSite
    {
        protected IMyLog Logger;
        protected IXBasicTransClntCore TransSvc;
        protected IHttpProxyHooks HttpProxyHooks;

        /// <summary>
        /// Assigned only in the constructor; the public property exposes it read-only.
        /// </summary>
        private ns.proxy.userapi.http.UserApiSvrProxy _userApiSvrProxy { get; set; }
        public ns.proxy.userapi.http.UserApiSvrProxy UserApiSvrProxy
        {
            get
            {
                return _userApiSvrProxy;
            }
        }

        private ns.proxy.xdevdata.http.XDevDataSvcProxy _xdevDataSvcProxy { get; set; }
        public ns.proxy.xdevdata.http.XDevDataSvcProxy XDevDataSvc
        {
            get
            {
                return _xdevDataSvcProxy;
            }
        }

        public NetHostSite(IMyLog logger, IHttpProxyHooks proxyHooks,string userApiSvcBaseAddr, string xdevApiSvcBaseAddr)
        {
            Logger = logger;
            HttpProxyHooks = proxyHooks;

            // Settings are passed as string pairs, so the timeout is the text "5000".
            _userApiSvrProxy = new ns.proxy.userapi.http.UserApiSvrProxy(new Dictionary<string, string>()
            {
                {"svcBaseAddress",userApiSvcBaseAddr},
                {"testConnectionTimeout","5000" }
            });
            _userApiSvrProxy.TransSvc = new BasicTransClntCore(logger, new XDREncrypt(new XDMask()), Path.Combine(userApiSvcBaseAddr, "trans/BasicTrans/GetBasicTransInfo"));
            _userApiSvrProxy.Hooks = proxyHooks;

            // Only the proxy's address gets the xdevdata segment; its transaction client below
            // uses the bare device API base.
            var _xdevDataSvcBaseAddr = Path.Combine(xdevApiSvcBaseAddr, "xdevdata");
            _xdevDataSvcProxy = new ns.proxy.xdevdata.http.XDevDataSvcProxy(new Dictionary<string, string>()
            {
                {"svcBaseAddress",_xdevDataSvcBaseAddr},
                {"testConnectionTimeout","5000" }
            });
            _xdevDataSvcProxy.TransSvc = new BasicTransClntCore(logger, new XDREncrypt(new XDMask()), Path.Combine(xdevApiSvcBaseAddr, "trans/BasicTrans/GetBasicTransInfo"));
            _xdevDataSvcProxy.Hooks = proxyHooks;
        }

        /// <summary>
        /// Both proxies get the same Authorization header, so requests to either service carry the
        /// token.
        /// </summary>
        public void UpdateToken(string token)
        {
            _userApiSvrProxy.AddHeaders(new Dictionary<string, string>()
            {
                {"Authorization", $"Bearer {token}" }
            });
            _xdevDataSvcProxy.AddHeaders(new Dictionary<string, string>()
            {
                {"Authorization", $"Bearer {token}" }
            });
        }
    }
}
