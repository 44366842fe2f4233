/*
 * Extension points for BaseHttpProxy: a before check whose error stops a post, a server
 * certificate decision, and after callbacks for untyped and typed results.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace ns.proxy.cmn.http
{
    public interface IHttpProxyHooks
    {
        Task<Error> Before(HttpProxyHookContext info);

        bool SvrCerCustomValidationCallback(HttpProxyHookContext info, HttpRequestMessage reqMsg, X509Certificate2 x509Cer2, X509Chain x509Chain, System.Net.Security.SslPolicyErrors sslPolicyErr);

        Task After(HttpProxyHookContext info, XActionResult rslt);

        Task After<T>(HttpProxyHookContext info, XActionResult<T> rslt);
    }

    
}
