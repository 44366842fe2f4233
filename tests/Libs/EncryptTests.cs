/*
 * Unit tests for the masking, RSA and MD5 helpers and for the reflective service invoker, all
 * in-process without a phone. The mask tests check round trips, the RSA test checks that
 * decryption needs the private key, and the service test checks how each kind of service-method
 * outcome maps to an error enum value.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ns.garsator.encrypt;
using ns.lib.common.encrypt;
using ns.tellania.cmn;
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.tellania.cmn.service;
using Xunit;

namespace elsalin.Tests.Libs
{
    public class EncryptTests
    {
        /// <summary>
        /// A fixed 19-byte UTF-8 input shared by the tests.
        /// </summary>
        static readonly byte[] Plain = Encoding.UTF8.GetBytes("13800138000:secret!");

        [Fact]
        public void MasksRoundTrip()
        {
            var xd = new XDMask();
            var masked = xd.Mask(Plain);
            Assert.NotEqual(Plain, masked);
            Assert.Equal(Plain, xd.Unmask(masked));

            // A 128-byte table of i * 7 + 3, wrapped to a byte: i = 37 gives 262, which becomes 6.
            // Mask and unmask must be given the same table and the same 8.
            var table = Enumerable.Range(0, 128).Select(i => (byte)(i * 7 + 3)).ToArray();
            var tm = new TableMask();
            var tmasked = tm.Mask(table, 8, Plain);
            // Table masking adds two bytes, so the 19 input bytes give 21.
            Assert.Equal(Plain.Length + 2, tmasked.Length);
            Assert.Equal(Plain, tm.Unmask(table, 8, tmasked));
        }

        [Fact]
        public void XDREncryptNeedsThePrivateKey()
        {
            using (var rsa = RSA.Create(1024))
            {
                var enc = new XDREncrypt(new XDMask());
                // The public key alone is enough to encrypt.
                var cipher = enc.Encrypt(rsa.ToXmlString(false), Plain);
                Assert.Equal(Plain, enc.Decrypt(rsa.ToXmlString(true), cipher));
                // Decrypting with the public-only key fails with a CryptographicException.
                Assert.ThrowsAny<CryptographicException>(() => enc.Decrypt(rsa.ToXmlString(false), cipher));
            }
            // The base64 MD5 of a fixed input is checked against a known value.
            Assert.Equal("4QrcOUm6Wau+VuBX8g+IPg==", Md5Encrypt.Md5Encrypt64("123456"));
        }

        /// <summary>
        /// One method per outcome: a result, a null result and an exception.
        /// </summary>
        public class Svc
        {
            public XActionResult Ok(int v) { return new XActionResult(v); }
            public XActionResult Null(int v) { return null; }
            public XActionResult Throw(int v) { throw new InvalidOperationException(); }
        }

        [Fact]
        public void ServiceFailuresBecomeNegativeCodes()
        {
            var util = new DependencySvcUtil();
            var ps = new[] { typeof(int) };
            // The Ok result carries the 7 passed in. A null result, a missing method and a thrown
            // exception each come back as their own error value, not as an exception.
            Assert.Equal(7, util.InvokeSvcMethod<XActionResult>(new Svc(), typeof(Svc), "Ok", ps, new object[] { 7 }).C);
            Assert.Equal((int)CmnErrCode.SvcInvokeRsltConvertNull, util.InvokeSvcMethod<XActionResult>(new Svc(), typeof(Svc), "Null", ps, new object[] { 7 }).C);
            Assert.Equal((int)CmnErrCode.SvcNotSuppurtMethod, util.InvokeSvcMethod<XActionResult>(new Svc(), typeof(Svc), "None", ps, new object[] { 7 }).C);
            var ex = util.InvokeSvcMethod<XActionResult>(new Svc(), typeof(Svc), "Throw", ps, new object[] { 7 });
            Assert.Equal((int)CmnErrCode.Exception, ex.C);
            Assert.False(ex.IsSuccess());
        }
    }
}
