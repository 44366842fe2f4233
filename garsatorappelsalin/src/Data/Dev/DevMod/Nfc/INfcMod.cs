/*
 * Contract for the NFC config, in the same shape as the auto-lock module: sequenced get and set
 * requests whose responses go to the Handle methods, a nullable Cfg with an update event, and
 * IsLegal and AdjustCfg. OffToWorkStateCol is a VaCollect_T<byte>.
 */
using ns.tellania.cmn.error;
using ns.protocol.xdev.sabw.nfc;
using ns.protocol.xdev.sabw.res;
using System;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod.Nfc
{
    public interface INfcMod
    {
        VaCollect_T<byte> OffToWorkStateCol { get; }
        DevSaBwNfcCfg? Cfg { get; }
        event EventHandler<DevGIdTStruEventArgs<DevSaBwNfcCfg>> CfgUpdateEvent;

        Boolean IsLegal(DevSaBwNfcCfg cfg);
        DevSaBwNfcCfg AdjustCfg(DevSaBwNfcCfg c);

        Error SendGetNfcCfgReq(byte seq);
        void HandleGetNfcCfgRes(DevSaBwSGNfcCfgRes res);

        Error SendSetNfcCfgReq(byte seq, DevSaBwNfcCfg cfg);
        void HandleSetNfcCfgRes(DevSaBwSGNfcCfgRes res);
    }
}
