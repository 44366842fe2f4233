/*
 * Holds the request details and hook set handed to each hook call. HttpPost fills a request info
 * with url, content, encoding, media type and method, wraps it with the proxy's hooks, and passes
 * that same context to the before hook, the certificate check and the after hook. ToString renders
 * these fields as an indented text block.
 */
using System;
using System.Text;

namespace ns.proxy.cmn.http
{
    public class HttpProxyRequestInfo
    {
        public string Url { get; set; }

        public string Content { get; set; }

        public Encoding En { get; set; }

        public string MediaType { get; set; }

        public string Method { get; set; }

        public HttpProxyRequestInfo()
        {

        }

        public HttpProxyRequestInfo(string url, string content, Encoding en, string mediaType, string method)
        {
            this.Url = url;
            this.Content = content;
            this.En = en;
            this.MediaType = mediaType;
            this.Method = method;
        }
    }

    /// <summary>
    /// Hooks is the set captured when HttpPost built the context, and BaseHttpProxy tests it to
    /// decide whether hooks run.
    /// </summary>
    public class HttpProxyHookContext
    {

        public HttpProxyRequestInfo ReqInfo { get; set; }

        public IHttpProxyHooks Hooks { get; set; }

        public HttpProxyHookContext()
        {

        }

        public HttpProxyHookContext(HttpProxyRequestInfo reqInfo,IHttpProxyHooks hooks)
        {
            this.ReqInfo = reqInfo;
            this.Hooks = hooks;
        }

        /// <summary>
        /// Braces in the content are doubled so the string can be passed to a format-based logger.
        /// A null ReqInfo or a null En leaves the encoding empty.
        /// </summary>
        public override string ToString()
        {
            // The hooks line only reports whether hooks are set, never their contents.
            return "\r\n  Url:" + ReqInfo?.Url +
                ";\r\n  Content:" + ReqInfo?.Content?.Replace("{", "{{").Replace("}", "}}") +
                ";\r\n  Encoding:" + ReqInfo?.En?.EncodingName +
                ";\r\n  MediaType:" + ReqInfo?.MediaType +
                ";\r\n  Method:" + ReqInfo?.Method + ";" +
                (("\r\n  Hooks:" + (Hooks == null ? "null" : "not null")).Replace("{", "{{").Replace("}", "}}"));
        }
    }
}
