/*
 * Client side of a request and response wrapping scheme. CreateContext builds a context for each
 * exchange. It holds a fresh 32-byte key, which is passed through KEncrypt.Mask and RSA-encrypted
 * with a server public key fetched over HTTP and cached under a lock, plus a header-info JSON and
 * its MD5 signature. Transform XORs the outgoing body with that key, Base64-encodes it and builds
 * a "Basic " header carrying both signatures. Restore checks an incoming header and body against
 * the same context and reverses the XOR. ErrorCallback drops the cached key when the server
 * reports a key-sum mismatch, so the next CreateContext fetches it again.
 */
using Newtonsoft.Json;
using ns.tellania.cmn;
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.tellania.xpfapi.cmn;
using ns.tellania.xpfapi.cmn.req;
using ns.tellania.xpfapi.cmn.res;
using ns.tellania.xpfapi.cmn.trans.basic;
using ns.lib.common;
using ns.lib.common.encrypt;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace garsator.shareclass
{
    public class BasicTransClntCore : IXBasicTransClntCore
    {
        protected IMyLog Logger;
        /// <summary>
        /// URL that CreateContext posts to when no public key is cached.
        /// </summary>
        public string GetTransInfoAddr;

        protected IGarsatorEncrypt KEncrypt;

        /// <summary>
        /// PublicKey and PublickKeySum are written and read together only under _lock, so a reader
        /// never gets a key paired with another key's sum.
        /// </summary>
        protected string PublicKey;
        protected string PublickKeySum
        {
            get;
            set;
        }

        private readonly object _lock = new object();

        public BasicTransClntCore( IMyLog logger,
                                   IGarsatorEncrypt kEncrypt,
                                   string getTransInfoAddr )
        {
            this.Logger = logger;
            this.KEncrypt = kEncrypt;
            this.GetTransInfoAddr = getTransInfoAddr;
        }

        /// <summary>
        /// Stores the key with its MD5 digest. A null or empty key clears both, which makes the
        /// next CreateContext fetch a new one.
        /// </summary>
        protected void SetPublicKey(string pubKey)
        {
            lock (_lock)
            {
                if (!string.IsNullOrEmpty(pubKey))
                {
                    string pubKeySum = Md5Encrypt.Md5Encrypt64(pubKey);
                    this.PublicKey = pubKey;
                    this.PublickKeySum = pubKeySum;
                }
                else
                {
                    this.PublicKey = null;
                    this.PublickKeySum = null;
                }
            }
        }
        
        /// <summary>
        /// Copies the key and its digest out as one consistent pair; the ref parameters let both
        /// come back from a single locked read.
        /// </summary>
        protected void GetPublicKey(ref string pubKey, ref string pubKeySum)
        {
            lock (_lock)
            {
                pubKey = this.PublicKey;
                pubKeySum = this.PublickKeySum;
            }
        }

        /// <summary>
        /// Reverses EncodeBody: Base64-decodes, then XORs byte i with kArr[i % kArr.Count]. With
        /// the 32-byte key from CreateContext, byte 33 uses key byte 1. An empty kArr makes the
        /// modulo throw DivideByZeroException, and invalid Base64 throws FormatException.
        /// </summary>
        protected string DecodeBody(string body, List<byte> kArr)
        {
            var decoded = Convert.FromBase64String(body);
            for (int i = 0; i < decoded.Length; i++)
            {
                var k = kArr[i % kArr.Count];

                decoded[i] = Convert.ToByte(decoded[i] ^ k);
            }

            return Encoding.UTF8.GetString(decoded);
        }

        /// <summary>
        /// Checks run in this order: header present, header legal after Base64 and JSON decoding,
        /// header info signature equal to the context's ignoring case, then body digest equal to
        /// CntSig. The first failure sets its error number and leaves plainContent null.
        /// </summary>
        public Error Restore( string transedHead,
                              string transedContent,
                              XBasicTransClntContext ctx,
                              ref string plainContent )
        {
            Error rslt = new Error();
            plainContent = null;

            if ( string.IsNullOrEmpty(transedHead) )
            {
                rslt.No = (int)GarsatorApiCmnErrCode.TransHeaderIlegal;
                return rslt;
            }

            byte[] revHeaderInByte = Convert.FromBase64String(transedHead);
            var revData = Encoding.UTF8.GetString(revHeaderInByte);
            var head = JsonConvert.DeserializeObject<XBasicTransHeader>(revData);
            if (!XBasicTransHeader.IsLegal(head))
            {
                rslt.No = (int)GarsatorApiCmnErrCode.TransHeaderIlegal;
                return rslt;
            }

            if (!ctx.HeaderInfoSig.Equals(head.InfoSig, StringComparison.OrdinalIgnoreCase))
            {
                rslt.No = (int)GarsatorApiCmnErrCode.TransHeaderInfoSigNotMatch;
                return rslt;
            }

            // An empty body skips the digest check and decoding, so the result is an empty string
            // rather than null.
            if (!string.IsNullOrEmpty(transedContent))
            {
                string transedContentMd5 = Md5Encrypt.Md5Encrypt64(transedContent);
                // A missing CntSig is compared as an empty string instead of throwing on null.
                if (!transedContentMd5.Equals(head.CntSig ?? "", StringComparison.OrdinalIgnoreCase))
                {
                    rslt.No = (int)GarsatorApiCmnErrCode.TransBodySigNotMatch;
                    return rslt;
                }

                plainContent = DecodeBody(transedContent, ctx.KArr);
            }
            

            plainContent = plainContent ?? "";


            return rslt;
        }

        /// <summary>
        /// UTF-8 encodes, XORs each byte with the repeating key and Base64-encodes. Applying the
        /// same XOR again in DecodeBody gives back the original bytes, because x ^ k ^ k equals x.
        /// </summary>
        protected string EncodeBody(string plainContent, List<byte> kArr)
        {
            var encoded = System.Text.Encoding.UTF8.GetBytes(plainContent);
            for (int i=0;i< encoded.Length; i++)
            {
                var k = kArr[i % kArr.Count];

                encoded[i] = Convert.ToByte(encoded[i] ^ k);
            }

            return Convert.ToBase64String(encoded);
        }

        /// <summary>
        /// The body signature is taken over the encoded Base64 text, not the plain text, which
        /// matches the check Restore makes on received bodies.
        /// </summary>
        public Error Transform( XBasicTransClntContext ctx,
                                string plainCotent,
                                ref string header,
                                ref string transedContent)
        {
            Error rslt = new Error();

            // With empty plain text, transedContent keeps whatever the caller passed in; only null
            // is turned into an empty string.
            if (!string.IsNullOrEmpty(plainCotent))
            {
                transedContent = EncodeBody(plainCotent, ctx.KArr);
            }

            transedContent = transedContent ?? "";

            // An empty body gets an empty signature instead of a digest of nothing.
            string cntSig = string.IsNullOrEmpty(transedContent)
                          ? ""
                          : Md5Encrypt.Md5Encrypt64(transedContent);
            var head = new XBasicTransHeader(ctx.HeaderInfoStr, ctx.HeaderInfoSig, cntSig);
            string headStr = JsonConvert.SerializeObject(head);

            var headStrInByte = System.Text.Encoding.UTF8.GetBytes(headStr);
            string sendHeader = Convert.ToBase64String(headStrInByte);
            // The header value is the Base64 of the JSON header, prefixed with "Basic ".
            header = "Basic " + sendHeader;

            return rslt;
        }

        /// <summary>
        /// Absolute difference, computed by branch: GetOffset(5, 12) and GetOffset(12, 5) both
        /// return 7.
        /// </summary>
        protected long GetOffset(long a, long b)
        {
            if ( a <= b )
            {
                return (b - a);
            }

            return (a - b);
        }

        public async Task<XActionResult<XBasicTransClntContext>> CreateContext()
        {

            var old_pubKey = "";
            var old_pubKeySum = "";
            // Reads the cached pair once; a network round trip is made only if the key is missing.
            this.GetPublicKey(ref old_pubKey, ref old_pubKeySum);

            if (string.IsNullOrEmpty(old_pubKey))
            {
                this.Logger?.Debug($"public key is null, get from:{this.GetTransInfoAddr}");

                GetXBasicTransReq getTransInfoReq = new GetXBasicTransReq();
                HttpClientHandler handler = new HttpClientHandler();

                var httpClient = HttpClientFactory.Create(handler);
                var httpResponse = await httpClient.PostAsync(requestUri: GetTransInfoAddr, content: new StringContent(content: getTransInfoReq.ToJson(), Encoding.UTF8, "application/json"));

                // A non-success HTTP status returns CmnErrCode.HttpFailed without touching the
                // cache.
                if (!httpResponse.IsSuccessStatusCode)
                {
                    Logger?.Error($"get trans info failed, status code:{httpResponse.StatusCode}");

                    return new XActionResult<XBasicTransClntContext>((int)CmnErrCode.HttpFailed);
                }

                var postRsltAsStr = await httpResponse.Content.ReadAsStringAsync();

                var postRslt = JsonConvert.DeserializeObject<XActionResult<GetXBasicTransRes>>(postRsltAsStr);
                // A negative C is returned as the error number, and the cache stays unchanged.
                if (postRslt.C < 0)
                {
                    Logger?.Error($"get trans info res failed {postRslt.C}");
                    return new XActionResult<XBasicTransClntContext>(postRslt.C);
                }
                Logger?.Debug($"get trans info success, rslt:\r\n  {postRslt.ToJsonForPrint()}");

                this.SetPublicKey(postRslt.M.PK);
                // Rereads through the lock so the key and its digest come from the same stored
                // pair.
                this.GetPublicKey(ref old_pubKey, ref old_pubKeySum);

                Logger?.Debug($"update public key info as follow:\r\n  {old_pubKey};\r\n  {old_pubKeySum}");
            }


            string pubKey = old_pubKey;
            string pubKeySum = old_pubKeySum;
            long ts = TimeHelper.GetNowTimeStampInMs();
            // Two random GUIDs give 16 bytes each, forming a 32-byte key used for both XOR
            // directions in this context.
            var guidA = Guid.NewGuid().ToByteArray();
            var guidB = Guid.NewGuid().ToByteArray();

            List<byte> k = new List<byte>();
            k.AddRange(guidA);
            k.AddRange(guidB);
            var kArr = k.ToArray();

            // The key is masked, RSA-encrypted with the cached public key and Base64-encoded. It
            // then goes into the header info together with the key digest and the millisecond
            // timestamp.
            var kMaskArr = KEncrypt.Mask(kArr);
            var kRSAEArr = RsaEncrypt.Encrypt(pubKey, kMaskArr);
            var kRSAEEncodeStr = Convert.ToBase64String(kRSAEArr);

            var headInfo = new XBasicTransHeaderInfo(kRSAEEncodeStr, pubKeySum, ts);
            var headInfoAsStr = JsonConvert.SerializeObject(headInfo);
            // The digest of the serialized header info is the signature that Transform sends and
            // that Restore requires back.
            var headInfoAsStrMd5 = Md5Encrypt.Md5Encrypt64(headInfoAsStr);


            XBasicTransClntContext context   = new XBasicTransClntContext();
            // The unmasked key list is kept in the context for EncodeBody and DecodeBody.
            context.KArr                     = k;
            context.HeaderInfo               = headInfo;
            context.HeaderInfoStr            = headInfoAsStr;
            context.HeaderInfoSig            = headInfoAsStrMd5;

            return new XActionResult<XBasicTransClntContext>() { M = context };
        }


        /// <summary>
        /// Only TransHeaderPubKeySumNotMatch clears the cached key; other error numbers are just
        /// logged.
        /// </summary>
        public void ErrorCallback(int errNo)
        {
            if ((int)GarsatorApiCmnErrCode.TransHeaderPubKeySumNotMatch == errNo)
            {
                this.Logger?.Error($"rec error {errNo} callback, set public key null");

                SetPublicKey(null);
            }
            else
            {
                this.Logger?.Error($"rec error {errNo} callback");
            }

            return;
        }
    }
}
