/*
 * Sends string bodies as HTTP POST requests to a configured base address and turns JSON replies
 * into action results. Each post first runs the optional before hook, which can stop the call,
 * then builds a fresh handler, client and request content; when a transform service is set, that
 * service creates a context, transforms the body and supplies an ls-transform header, and the same
 * context later restores a transformed reply. Status failures, transform failures and exceptions
 * are turned into result codes instead of being thrown. The after hook runs once a request was
 * attempted or an exception was caught, but the early returns for a failed before hook or invoke
 * context skip it. Shared headers sit in one dictionary that is copied onto each new client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.tellania.xpfapi.cmn;
using ns.tellania.xpfapi.cmn.trans.basic;
using ns.lib.common;
using Newtonsoft.Json;

namespace ns.proxy.cmn.http
{
    public class BaseHttpProxy : IProxy, IDisposable
    {
        public const string ContentTypeJson = "application/json";
        public const string ContentTypeForm = "application/x-www-form-urlencoded";

        /// <summary>
        /// Key in the constructor's settings dictionary for the base address that every client
        /// created here uses.
        /// </summary>
        public const string SvcBaseAddressKey = "svcBaseAddress";
        
        /// <summary>
        /// Key for the connection test timeout in milliseconds; its value goes through
        /// Convert.ToInt32, so a non-numeric value throws from the constructor.
        /// </summary>
        public const string TestConnectionTimeoutKey = "testConnectionTimeout";
        
        /// <summary>
        /// Copied onto each new HttpClient by AddOrUpdateHeaders; AddHeaders, ClearHeaders and
        /// RemoveHeaders lock this instance, so it is created once in the constructor and kept.
        /// </summary>
        protected Dictionary<string, string> Headers;

        /// <summary>
        /// Captured into each request's hook context; when null, the before and after hooks are
        /// skipped and certificates are judged only by the SSL policy errors.
        /// </summary>
        public IHttpProxyHooks Hooks;

        public IMyLog Logger;

        /// <summary>
        /// When null, bodies go out unchanged and a reply carrying an ls-transform header ends in
        /// an error code from HandleResponseAsync instead of being restored.
        /// </summary>
        public IXBasicTransClntCore TransSvc;

        /// <summary>
        /// Milliseconds allowed for the IsConnected probe; the constructor may override this
        /// default of 5000.
        /// </summary>
        public int TestConnectionTimeout = 5000;

        private string _svcBaseAddress { get; set; }

        public string SvcBaseAddress
        {
            get
            {
                return _svcBaseAddress;
            }

            set
            {
                this._svcBaseAddress = value;
            }
        }

        /// <summary>
        /// Defaults to 30 seconds; each request's client timeout comes from the tmoMs argument of
        /// HttpPost instead.
        /// </summary>
        private TimeSpan _timeout = new TimeSpan(0, 0, 30);

        public TimeSpan Timeout
        {
            get
            {
                return _timeout;
            }

            set
            {
                _timeout = value;
            }
        }


        /// <summary>
        /// A null dictionary leaves the base address unset and the test timeout at 5000, and
        /// missing keys likewise keep their defaults; Headers is created before that check so the
        /// header methods work in every case.
        /// </summary>
        public BaseHttpProxy(Dictionary<string,string> pas)
        {
            Headers = new Dictionary<string, string>();

            if(pas == null)
            {
                return;
            }

            if (pas.ContainsKey(SvcBaseAddressKey))
            {
                SvcBaseAddress = pas[SvcBaseAddressKey];
            }

            if (pas.ContainsKey(TestConnectionTimeoutKey))
            {
                TestConnectionTimeout = Convert.ToInt32(pas[TestConnectionTimeoutKey]);
            }
        }

        /// <summary>
        /// Starts from a new Error and replaces it with the hook's own result when hooks are set;
        /// an exception from the hook is logged and leaves No at -999, which HttpPost then checks
        /// with IsSuccess.
        /// </summary>
        protected async Task<Error> InvokeHooksBefore(HttpProxyHookContext ctx)
        {
            Error err = new Error();
            try
            {
                if (ctx.Hooks != null)
                {
                    err = await Hooks.Before(ctx);
                }
                
            }
            catch (Exception ex)
            {
                err.No = -999;
                Logger?.Error(ex);
            }

            return err;
        }

       

        /// <summary>
        /// Exceptions from the hook are logged and swallowed so they never replace the result
        /// handed back to the caller.
        /// </summary>
        protected async Task InvokeHooksAfter(HttpProxyHookContext ctx, XActionResult rslt)
        {

            try
            {
                if (ctx.Hooks != null)
                {
                    await Hooks.After(ctx,rslt);
                } 
            }
            catch (Exception ex)
            {
                Logger?.Error(ex);
            }
        }

        protected async Task InvokeHooksAfter<T>(HttpProxyHookContext ctx, XActionResult<T> rslt)
        {
            try
            {
                if (ctx.Hooks != null)
                {
                    await Hooks.After<T>(ctx, rslt);
                }  
            }
            catch (Exception ex)
            {
                Logger?.Error(ex);
            }
        }

        public string GetBaseAddress()
        {
            return SvcBaseAddress;
        }

        /// <summary>
        /// Order: before hook, build client and content, post, parse the reply, pass the result's C
        /// to the transform service's ErrorCallback, then the after hook. A relative url is
        /// resolved against SvcBaseAddress. A failed before hook copies its No and Desc into the
        /// result, and a failed invoke context copies only LastErr.No; both return at once.
        /// </summary>
        public async Task<XActionResult> HttpPost(string url, string content, Encoding encoding, string mediaType="application/json",int tmoMs= 30000)
        {
            XActionResult rslt = new XActionResult();

            HttpProxyHookContext hookContext = new HttpProxyHookContext(new HttpProxyRequestInfo(url, content, encoding, mediaType,"POST"), Hooks);
            try
            {
                Error err = await InvokeHooksBefore(hookContext);
                if (!err.IsSuccess())
                {
                    rslt.C = err.No;
                    rslt.D = err.Desc;
                    return rslt;
                }

                HttpInvokeContext invokeContext = await CreateHttpInvokeContext(TransSvc, hookContext, content, encoding,tmoMs,mediaType);
                if (!invokeContext.LastErr.IsSuccess())
                {
                    Logger?.Error($"create http invoke context failed:{invokeContext.LastErr.No}");

                    rslt.C = invokeContext.LastErr.No;
                    return rslt;
                }

                // The client and the response are both disposed once the body has been turned into
                // a result.
                using (invokeContext.Clnt)
                using (HttpResponseMessage response = await invokeContext.Clnt.PostAsync(url, invokeContext.RequestContent))
                {
                    rslt = await ProcessHttpResponseAsync(response, invokeContext.TransSvc, invokeContext.TransCtx);
                }

                // Reached only when posting and parsing did not throw, so the transform service
                // also hears about HTTP status and transform failure codes.
                invokeContext.TransSvc?.ErrorCallback(rslt.C);


            }
            catch (Exception ex)
            {
                // Any exception, such as a client timeout, an invalid base address or malformed
                // JSON in the reply, ends here with -999 and skips ErrorCallback.
                rslt.C = -999;

                Logger?.Error(ex);
            }

            await InvokeHooksAfter(hookContext, rslt);

            return rslt;
        }

        /// <summary>
        /// Same flow and error handling as the untyped HttpPost, but the reply body is deserialized
        /// as XActionResult&lt;T&gt;.
        /// </summary>
        public async Task<XActionResult<T>> HttpPost<T>(string url, string content, Encoding encoding, string mediaType="application/json",int tmoMs= 30000)
        {
            XActionResult<T> rslt = new XActionResult<T>();

            HttpProxyHookContext hookContext = new HttpProxyHookContext(new HttpProxyRequestInfo(url, content, encoding, mediaType, "POST"), Hooks);

            try
            {
                Error err = await InvokeHooksBefore(hookContext);
                if (!err.IsSuccess())
                {
                    rslt.C = err.No;
                    rslt.D = err.Desc;
                    return rslt;
                }

                HttpInvokeContext invokeContext = await CreateHttpInvokeContext(TransSvc, hookContext, content, encoding,tmoMs, mediaType);
                if (!invokeContext.LastErr.IsSuccess())
                {
                    Logger?.Error($"create http invoke context failed:{invokeContext.LastErr.No}");

                    rslt.C = invokeContext.LastErr.No;
                    return rslt;
                }

                using (invokeContext.Clnt)
                using (HttpResponseMessage response = await invokeContext.Clnt.PostAsync(url, invokeContext.RequestContent))
                {
                    rslt = await ProcessHttpResponseAsync<T>(response, invokeContext.TransSvc, invokeContext.TransCtx);
                }

                invokeContext.TransSvc?.ErrorCallback(rslt.C);
            }
            catch (Exception ex)
            {
                rslt.C = -999;
                Logger?.Error(ex);
            }

            await InvokeHooksAfter<T>(hookContext, rslt);
            return rslt;
        }


        /// <summary>
        /// Builds a new handler and client for each call. Without a transform service the raw
        /// content is sent with the stored headers. Otherwise the service first creates a context
        /// and then transforms the body into a header value plus new content; if either step fails,
        /// the handler is disposed, Clnt stays null and LastErr.No holds the failure, so callers
        /// must check LastErr before touching Clnt.
        /// </summary>
        protected async Task<HttpInvokeContext> CreateHttpInvokeContext(IXBasicTransClntCore transSvc, HttpProxyHookContext hooksContext, string content,Encoding encoding,int tmoMs, string mediaType)
        {
            HttpInvokeContext context = new HttpInvokeContext() {LastErr= new Error(), TransSvc = transSvc };

            HttpClientHandler clntHandler = new HttpClientHandler();
            if (hooksContext.Hooks != null)
            {
                // With hooks present, the hook alone decides whether the server certificate is
                // accepted.
                clntHandler.ServerCertificateCustomValidationCallback = (RegMsg,X509Cer2,X509Chain,sslPolicyErr)=> { return Hooks.SvrCerCustomValidationCallback(hooksContext, RegMsg, X509Cer2, X509Chain, sslPolicyErr); };
            }
            else
            {
                // Without hooks, a certificate is accepted only when SslPolicyErrors reports no
                // error.
                clntHandler.ServerCertificateCustomValidationCallback = (RegMsg, X509Cer2, X509Chain, sslPolicyErr) =>  { return sslPolicyErr == SslPolicyErrors.None; } ;
            }

            if (transSvc == null)
            {
                context.Clnt = HttpClientFactory.Create(clntHandler);
                // new Uri throws for a null or relative SvcBaseAddress, and HttpPost's catch turns
                // that into -999.
                context.Clnt.BaseAddress = new Uri(SvcBaseAddress);
                // tmoMs is read as milliseconds, so 30000 gives a 30 second timeout.
                context.Clnt.Timeout = new TimeSpan(0, 0, 0, 0, tmoMs);
                AddOrUpdateHeaders(context.Clnt, Headers);

                // A null body is sent as an empty string with the given encoding and media type.
                context.RequestContent = new StringContent(content ?? "", encoding, mediaType);
                return context;
            }

            var createTransCtxRslt = await transSvc.CreateContext();
            // The context result's C becomes LastErr.No, so the success check below follows that
            // code.
            context.LastErr.No = createTransCtxRslt.C;
            if (!context.LastErr.IsSuccess())
            {
                clntHandler.Dispose();
                return context;
            }
            context.TransCtx = createTransCtxRslt.M;

            string transHead = null, transedContent = null;
            Error err = transSvc.Transform(context.TransCtx, content, ref transHead, ref transedContent);
            if(!err.IsSuccess())
            {
                context.LastErr.No = err.No;
                clntHandler.Dispose();
                return context;
            }


            context.Clnt = HttpClientFactory.Create(clntHandler);
            context.Clnt.BaseAddress = new Uri(SvcBaseAddress);
            context.Clnt.Timeout = new TimeSpan(0, 0, 0, 0, tmoMs);
            AddOrUpdateHeaders(context.Clnt, Headers);
            // Added after the stored headers, so it replaces any ls-transform entry those headers
            // set.
            AddBasicTransHeader(context.Clnt, transHead);

            context.RequestContent = new StringContent(transedContent ?? "", encoding, mediaType);
            return context;
        }



        /// <summary>
        /// A non-success status returns -2 with the status name as text, and the body is not read.
        /// A body that deserializes to null, such as an empty one, returns -999.
        /// </summary>
        protected async Task<XActionResult> ProcessHttpResponseAsync(HttpResponseMessage response, IXBasicTransClntCore transSvc, XBasicTransClntContext ctx)
        {
            if (!response.IsSuccessStatusCode)
            {
                Logger?.Error($"http response failed, status code:{response.StatusCode};");
                
                return new XActionResult((int)CmnErrCode.HttpFailed, $"{response.StatusCode}");
            }

            // A transform failure becomes the result's code directly, without parsing any body.
            ErrContent errCnt = await HandleResponseAsync(response, transSvc, ctx);
            XActionResult rslt;
            if (!errCnt.Err.IsSuccess())
            {
                rslt = new XActionResult(errCnt.Err.No);
            }
            else
                rslt = JsonConvert.DeserializeObject<XActionResult>(errCnt.Content ?? "") ?? new XActionResult(-999);

            return rslt;
        }

        /// <summary>
        /// Typed counterpart of the method above with the same status, transform and
        /// null-deserialization rules.
        /// </summary>
        protected async Task<XActionResult<T>> ProcessHttpResponseAsync<T>(HttpResponseMessage response, IXBasicTransClntCore transSvc, XBasicTransClntContext ctx)
        {
            if (!response.IsSuccessStatusCode)
            {
                
                Logger?.Error($"http response failed, status code:{response.StatusCode};");

                return new XActionResult <T>((int)CmnErrCode.HttpFailed, $"{response.StatusCode}");
            }

            ErrContent errCnt =await HandleResponseAsync(response, transSvc, ctx);
            XActionResult<T> rslt;

            if (!errCnt.Err.IsSuccess())
            {
                rslt = new XActionResult<T>(errCnt.Err.No);
            }
            else
                rslt = JsonConvert.DeserializeObject<XActionResult<T>>(errCnt.Content ?? "") ?? new XActionResult<T>(-999);

            return rslt;
        }

        /// <summary>
        /// Reads the body as text and returns it unchanged when the reply has no ls-transform
        /// header. A transformed reply needs a header value starting with the Basic prefix, plus
        /// the transform context and service from the request; each missing piece returns its own
        /// error code, and otherwise the service restores the body into plain text or reports its
        /// own error.
        /// </summary>
        protected async Task<ErrContent> HandleResponseAsync(HttpResponseMessage response, IXBasicTransClntCore transSvc, XBasicTransClntContext ctx)
        {
            string resContent = await response.Content.ReadAsStringAsync();
            if (!HasTransform(response))
            {
                return new ErrContent(resContent);
            }

            string basicTransHeadContent = GetBasicTransformHeadContent(response);
            if (string.IsNullOrEmpty(basicTransHeadContent))
            {
                // Reached when the header is present but its first value lacks the Basic prefix.
                return new ErrContent((int)GarsatorApiCmnErrCode.ApiTransSchProxyNotSurpport);
            }

            // ctx is null whenever the request was sent without a transform service.
            if (ctx == null)
            {
                return new ErrContent((int)GarsatorApiCmnErrCode.ProxyTransContextNull);
            }

            if (transSvc == null)
            {
                return new ErrContent((int)GarsatorApiCmnErrCode.ProxyTransSvcIsNull);
            }

            string plainContent = null;
            Error err = transSvc.Restore(basicTransHeadContent, resContent, ctx, ref plainContent);
            if (!err.IsSuccess())
            {
                return new ErrContent(err);
            }

            return new ErrContent(plainContent);

        }

        /// <summary>
        /// Any existing value is removed first, because Add would otherwise attach a second value
        /// to the same header name.
        /// </summary>
        protected void AddBasicTransHeader(HttpClient clnt, string transHead)
        {
            if (clnt.DefaultRequestHeaders.Contains("ls-transform"))
            {
                clnt.DefaultRequestHeaders.Remove("ls-transform");
            }
            clnt.DefaultRequestHeaders.Add("ls-transform", transHead);
        }

        /// <summary>
        /// Client headers that share a key are removed first so each key ends up holding only the
        /// dictionary's value.
        /// </summary>
        protected void AddOrUpdateHeaders(HttpClient clnt, Dictionary<string,string> headers)
        {
            foreach(var v in headers)
            {
                if (clnt.DefaultRequestHeaders.Contains(v.Key ?? ""))
                {
                    clnt.DefaultRequestHeaders.Remove(v.Key);
                }

                clnt.DefaultRequestHeaders.Add(v.Key, v.Value);
            }
        }

        protected bool HasTransform(HttpResponseMessage response)
        {
            return response.Headers.Contains("ls-transform");
        }

        protected string GetBasicTransformHeadContent(HttpResponseMessage response)
        {
            if (!HasTransform(response))
            {
                return null;
            }

            IEnumerable<string> vals = response.Headers.GetValues("ls-transform");
            // Only the first value counts when the header repeats.
            string txt = vals.First() ?? "";

            string prefix = "Basic ";
            // The prefix match ignores case; for "Basic abc" the six-character prefix is cut and
            // "abc" is returned.
            if(!txt.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return txt.Substring(prefix.Length);
        }

        /// <summary>
        /// Existing keys are overwritten and new ones added, all while holding the dictionary lock;
        /// a null kvs is ignored.
        /// </summary>
        public void AddHeaders(Dictionary<string, string> kvs)
        {
            if (kvs == null)
            {
                return;
            }

            lock(Headers)
            {
                foreach (var kv in kvs)
                {
                    if (Headers.ContainsKey(kv.Key))
                    {
                        Headers[kv.Key] = kv.Value;
                        continue;
                    }

                    Headers.Add(kv.Key, kv.Value);
                }
            }
        }

        public void ClearHeaders()
        {
            lock(Headers)
            {
                Headers.Clear();
            }
        }

        /// <summary>
        /// Keys that are not present are skipped, and a null list does nothing.
        /// </summary>
        public void RemoveHeaders(List<string> keys)
        {
            if (keys == null)
            {
                return;
            }

            lock (Headers)
            {
                foreach (var k in keys)
                {
                    if (Headers.ContainsKey(k))
                    {
                        Headers.Remove(k);
                    }
                }
            }
        }

        /// <summary>
        /// Sends one empty POST to the base address with a default client, without checking the
        /// response.
        /// </summary>
        protected virtual async Task Preheat()
        {
            HttpClient clnt = HttpClientFactory.Create();
            await clnt.PostAsync(SvcBaseAddress, new StringContent(""));
        }

        /// <summary>
        /// Returns true without any setup; Start and Stop below have empty bodies.
        /// </summary>
        public bool Initialize()
        {
            return true;
        }

        public void Start()
        {
            
        }

        public void Stop()
        {
            
        }

        /// <summary>
        /// Blocks the caller while an empty POST goes to SvcBaseAddress, limited to
        /// TestConnectionTimeout milliseconds. Only a success status counts as connected; a
        /// timeout, network error or bad address throws inside Wait, is caught and yields false.
        /// </summary>
        public bool IsConnected()
        {

            try
            {
                HttpClient clnt = HttpClientFactory.Create();
                clnt.Timeout = new TimeSpan(0, 0, 0, 0, TestConnectionTimeout);
                Task<HttpResponseMessage> tmpTask = clnt.PostAsync(SvcBaseAddress,new StringContent(""));
                tmpTask.Wait();
  
                return tmpTask.Result.IsSuccessStatusCode;
            }
            catch (Exception )
            {
                
            }
            return false;
        }

        /// <summary>
        /// Runs a fresh probe on each call, so it costs the same blocking round trip as
        /// IsConnected.
        /// </summary>
        public bool IsDisconnected()
        {
            return !IsConnected();
        }

        public void Dispose()
        {

           
        }
        
    }

    /// <summary>
    /// Carries what CreateHttpInvokeContext built for one request; Clnt and RequestContent stay
    /// null when LastErr reports a failure.
    /// </summary>
    public class HttpInvokeContext
    {
        public HttpClient Clnt { get; set; }

        public StringContent RequestContent;

        public Error LastErr { get; set; }

        public XBasicTransClntContext TransCtx { get; set; }
        public IXBasicTransClntCore TransSvc { get; set; }
    }

    /// <summary>
    /// Pairs an error with body text; the string constructor pairs the text with a new Error, while
    /// the int and Error constructors leave Content null.
    /// </summary>
    public class ErrContent
    {
        public Error Err { get; set; }

        public string Content { get; set; }

        public ErrContent()
        {

        }
        public ErrContent(int errNo)
        {
            Err = new Error(errNo);
        }

        public ErrContent(string cnt)
        {
            Err = new Error();
            Content = cnt;
        }

        public ErrContent(Error err)
        {
            Err = err;
        }

    }
}
