// Stands in for the cloud service: one restored request as a route sees it.
using Newtonsoft.Json;
using ns.tellania.xplatformauth;
using ns.tellania.xplatformauth.cache;

namespace elsalin.Server
{
    public class Call
    {
        /// <summary>
        /// Plain body after the basic transaction was undone ("" for routes without argument).
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Session of the Bearer token; null on routes that need no login.
        /// </summary>
        public SessionCacheUnit Session { get; set; }

        public TokenInfo Token { get; set; }

        public T Arg<T>()
        {
            return JsonConvert.DeserializeObject<T>(Body);
        }
    }
}
