/*
 * Builds a key request that also hands the device a sensing-lock config, under its own message id.
 * Encode fills in the head, sequence, key, parameter and config in that order and returns the
 * struct; no serializing step is taken here.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.sabw.sens;

namespace ns.protocol.xdev.sabw.req
{
    /// <summary>
    /// A key that also brings the device the sensing-lock config.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSendKeyWithSensLockCfgReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public byte Key;
        public byte Param;
        public DevSaBwSensLockCfg Cfg;

        public static DevSaBwSendKeyWithSensLockCfgReq Encode(byte seq, byte key, byte param, DevSaBwSensLockCfg cfg)
        {
            DevSaBwSendKeyWithSensLockCfgReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SendKeyWithSensLockCfgReq, typeof(DevSaBwSendKeyWithSensLockCfgReq));
            req.Seq = seq;
            req.Key = key;
            req.Param = param;
            req.Cfg = cfg;
            return req;
        }
    }
}
