/*
 * Contract for the auto-lock setting. Get and set requests are sent with a caller-chosen byte
 * sequence number and return an Error; the matching responses are passed to the Handle methods.
 * Cfg is nullable, and CfgUpdateEvent carries the GId and config. IsLegal and AdjustCfg act on a
 * DevSaBwAutoLockCfg, next to the ushort SecRange.
 */
using ns.tellania.cmn.error;
using ns.protocol.xdev.sabw.AutoLock;
using ns.protocol.xdev.sabw.res;
using System;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod.AutoLock
{
    ///<summary>
    ///自动闭锁 
    ///</summary>
    public interface IAutoLockMod
    {
        VaRangeAlm_T<ushort> SecRange { get; }
        DevSaBwAutoLockCfg? Cfg { get; }
        event EventHandler<DevGIdTStruEventArgs<DevSaBwAutoLockCfg>> CfgUpdateEvent;

        Boolean IsLegal(DevSaBwAutoLockCfg cfg);
        DevSaBwAutoLockCfg AdjustCfg(DevSaBwAutoLockCfg cfg);

        Error SendGetAutoLockCfgReq(byte seq);
        void HandleGetAutoLockCfgRes(DevSaBwSGAutoLockCfgRes res);

        Error SendSetAutoLockCfgReq(byte seq, DevSaBwAutoLockCfg cfg);
        void HandleSetAutoLockCfgRes(DevSaBwSGAutoLockCfgRes res);
    }
}
