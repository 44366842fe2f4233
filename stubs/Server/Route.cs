// Stands in for the cloud service: a route's handler and whether it needs a login.
using System;
using ns.tellania.cmn.actionResult;

namespace elsalin.Server
{
    public class Route
    {
        public bool NeedLogin { get; set; }

        public Func<Call, XActionResult> Handle { get; set; }

        public Route(bool needLogin, Func<Call, XActionResult> handle)
        {
            NeedLogin = needLogin;
            Handle = handle;
        }
    }
}
