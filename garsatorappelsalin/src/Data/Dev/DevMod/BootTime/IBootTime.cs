/*
 * Contract for reading device power-on time: send a sequenced request, pass the reply to
 * HandleGetBootTimeRes, and listen on GetBootTimeResEvent.
 */
using ns.tellania.cmn.error;
using ns.protocol.xdev.common.res;
using System;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod.BootTime
{
    /// <summary>
    /// 设备上电时间
    /// </summary>
    public interface IBootTime
    {
        event EventHandler<DevGIdTStruEventArgs<DevGetBootTimeRes>> GetBootTimeResEvent;

        Error SendGetBootTimeReq(byte seq);

        void HandleGetBootTimeRes(DevGetBootTimeRes res);

    }
}
