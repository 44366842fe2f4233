// Stands in for the cloud service: the server side of the basic transaction ("ls-transform").
using System;
using System.Text;
using Newtonsoft.Json;
using ns.lib.common;
using ns.lib.common.encrypt;
using ns.tellania.cmn.error;
using ns.tellania.xpfapi.cmn;
using ns.tellania.xpfapi.cmn.config;
using ns.tellania.xpfapi.cmn.req;
using ns.tellania.xpfapi.cmn.res;
using ns.tellania.xpfapi.cmn.trans;
using ns.tellania.xpfapi.cmn.trans.basic;

namespace elsalin.Server
{
    /// <summary>
    /// Restores requests the client transformed with the public key of Cfg, and transforms
    /// answers with the request's k.
    /// </summary>
    public class BasicTransSvrCore : IXBasicTransSvrCore
    {
        protected XBasicTransSvrCfg cfg;
        protected IGarsatorEncrypt kEncrypt;

        public BasicTransSvrCore(XBasicTransSvrCfg cfg, IGarsatorEncrypt kEncrypt)
        {
            this.cfg = cfg;
            this.kEncrypt = kEncrypt;
        }

        public Error GetInfo(GetXBasicTransReq req, ref GetXBasicTransRes res)
        {
            res = new GetXBasicTransRes(cfg.PublicKey, TimeHelper.GetNowTimeStampInMs(), cfg.KExpireMs);
            return new Error();
        }

        public Error Transform(XBasicTransSvrContext ctx, string plainCotent, ref string header, ref string transedContent)
        {
            transedContent = string.IsNullOrEmpty(plainCotent) ? "" : Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(plainCotent), ctx.KArr));
            string cntSig = transedContent.Length == 0 ? "" : Md5Encrypt.Md5Encrypt64(transedContent);
            // The client matches infoSig with the one it sent.
            var head = new XBasicTransHeader(ctx.OrgHeader.Info, ctx.OrgHeader.InfoSig, cntSig);
            header = GarsatorTransDef.TransHeaderPrefixBasic + " " + Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(head)));
            return new Error();
        }

        public Error Restore(string transHead, string httpContent, ref string restoredContent, ref XBasicTransSvrContext ctx)
        {
            XBasicTransHeader head = SvcBase.Parse<XBasicTransHeader>(() => Encoding.UTF8.GetString(Convert.FromBase64String(transHead)));
            if (!XBasicTransHeader.IsLegal(head))
            {
                return new Error((int)GarsatorApiCmnErrCode.TransHeaderIlegal);
            }
            if (!Md5Encrypt.Md5Encrypt64(head.Info).Equals(head.InfoSig, StringComparison.OrdinalIgnoreCase))
            {
                return new Error((int)GarsatorApiCmnErrCode.TransHeaderInfoSigNotMatch);
            }
            XBasicTransHeaderInfo info = SvcBase.Parse<XBasicTransHeaderInfo>(() => head.Info);
            if (!XBasicTransHeaderInfo.IsLegal(info))
            {
                return new Error((int)GarsatorApiCmnErrCode.TransHeaderIlegal);
            }
            // The client drops its cached key on this code and fetches the current one.
            if (!Md5Encrypt.Md5Encrypt64(cfg.PublicKey).Equals(info.PubKeySum ?? "", StringComparison.OrdinalIgnoreCase))
            {
                return new Error((int)GarsatorApiCmnErrCode.TransHeaderPubKeySumNotMatch);
            }
            byte[] k;
            try
            {
                k = kEncrypt.Decrypt(cfg.PrivateKey, Convert.FromBase64String(info.NonStr));
            }
            catch (Exception)
            {
                return new Error((int)GarsatorApiCmnErrCode.TransMsgKNotMath);
            }
            httpContent = httpContent ?? "";
            if (httpContent.Length > 0 && !Md5Encrypt.Md5Encrypt64(httpContent).Equals(head.CntSig ?? "", StringComparison.OrdinalIgnoreCase))
            {
                return new Error((int)GarsatorApiCmnErrCode.TransBodySigNotMatch);
            }
            restoredContent = httpContent.Length == 0 ? "" : Encoding.UTF8.GetString(Xor(Convert.FromBase64String(httpContent), k));
            ctx = new XBasicTransSvrContext(head, info, k);
            return new Error();
        }

        /// <summary>
        /// data[i] ^ k[i % k.Length], the body cipher of both sides.
        /// </summary>
        public static byte[] Xor(byte[] data, byte[] k)
        {
            byte[] rslt = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                rslt[i] = (byte)(data[i] ^ k[i % k.Length]);
            }
            return rslt;
        }
    }
}
