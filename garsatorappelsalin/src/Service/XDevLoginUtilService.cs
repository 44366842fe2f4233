/*
 * Builds the login request sent to an XDev by combining the device GId with its 8-byte token and
 * masking the result through the injected IXDevTableEncrypt. Model S1100 with SwVer below 17 gets
 * a 24-byte DevLoginReq; every other device gets an 8-byte DevFastLoginReq.
 */
using ns.tellania.xdevdata.dev;
using ns.protocol.xdev;
using ns.protocol.xdev.common.req;
using ns.garsator.global.def;
using System;
using garsator.app.elsalin.IService;
using garsator.xdev.bt.Connector;

namespace garsator.app.elsalin.Service
{
    public class XDevLoginUtilService : IXDevBleConnectorLogin
    {
        private IXDevTableEncrypt EncryptSvc;
        protected XDev Dev;

        public XDevLoginUtilService(IXDevTableEncrypt encryptSvc, XDev xd)
        {
            EncryptSvc = encryptSvc;
            Dev = xd;
        }

        public byte[] GetLoginReq()
        {
            byte[] loginReq = null;

            // Guid.Parse throws FormatException if GId is not a GUID string; ToByteArray gives 16
            // bytes, with the first three groups little-endian.
            var gid = Guid.Parse(Dev.GId);
            var gidArr = gid.ToByteArray();
            if (XDevAppModelDef.S1100 == Dev.Model && Dev.SwVer < 17)
            {
                var plainBuf = new byte[16 +8];
                Array.Clear(plainBuf, 0, plainBuf.Length);
                Array.Copy(gidArr, 0, plainBuf, 0, 16);
                // The layout is the GUID bytes at 0–15, then the token bytes at 16–23; a token
                // shorter than 8 bytes makes Array.Copy throw.
                Array.Copy(Dev.Ext.TokenArr.ToArray(), 0, plainBuf, 16, 8);

                var maskedArr = EncryptSvc.Mask(plainBuf);
                loginReq = DevLoginReq.ToBin(DevU8SeqUtil.Seq, maskedArr);
            }
            else
            {
                var plainBuf = new byte[8];
                Array.Clear(plainBuf, 0, plainBuf.Length);

                // Each byte is GUID byte i XOR token byte i, for example 0x12 ^ 0x34 = 0x26; only
                // the first 8 of the 16 GUID bytes are used.
                for (var i = 0; i < 8; ++i)
                {
                    var g = gidArr[(i) % gidArr.Length];
                    var t = Dev.Ext.TokenArr[i % 8];
                    plainBuf[i] = Convert.ToByte(g ^ t);
                }
                var maskedArr = EncryptSvc.Mask(plainBuf);
                loginReq = DevFastLoginReq.ToBin(DevU8SeqUtil.Seq, maskedArr);
            }

            return loginReq;
        }
    }
}
