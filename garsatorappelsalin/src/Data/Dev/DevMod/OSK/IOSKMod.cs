/*
 * Contract for the OSK config, in the same shape as the auto-lock and NFC modules. Get and set
 * requests carry a byte sequence number, and their responses go to HandleGetOSKCfgRes and
 * HandleSetOSKCfgRes. Cfg is nullable and OSKCfgUpdateEvent carries it with the GId. The
 * collection and range properties sit beside IsLegal and AdjustCfg.
 */
using ns.tellania.cmn.error;
using ns.protocol.xdev.sabw.osk;
using ns.protocol.xdev.sabw.res;
using System;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod.OSK
{
    ///<summary>
    ///机械钥匙解锁（OSK）
    ///</summary>
    public interface IOSKMod
    {
        VaCollect_T<byte> OffToStateCol { get; }
        VaRangeAlm_T<byte> SndTmsRange { get; }
        VaRangeAlm_T<ushort> DisarmEfctSecRange { get; }
        /// <summary>
        /// A single ushort value, kept apart from DisarmEfctSecRange.
        /// </summary>
        ushort DisarmEfctForEverSec { get; }

        DevSaBwOSKCfg? Cfg { get; }
        event EventHandler<DevGIdTStruEventArgs<DevSaBwOSKCfg>> OSKCfgUpdateEvent;

        Boolean IsLegal(DevSaBwOSKCfg cfg);
        DevSaBwOSKCfg AdjustCfg(DevSaBwOSKCfg cfg);

        Error SendGetOSKCfgReq(byte seq);
        void HandleGetOSKCfgRes(DevSaBwSGOSKCfgRes res);

        Error SendSetOSKCfgReq(byte seq, DevSaBwOSKCfg cfg);
        void HandleSetOSKCfgRes(DevSaBwSGOSKCfgRes res);
    }
}
