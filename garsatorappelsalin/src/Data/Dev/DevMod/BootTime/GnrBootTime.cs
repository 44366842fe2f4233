using ns.tellania.cmn.error;
using ns.lib.common;
using ns.protocol.xdev;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.common.res;
using ns.protocol.xdev.sabw.res;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod.BootTime
{
    /// <summary>
    /// Module that requests the device boot time and forwards the reply to listeners.
    /// </summary>
    public class GnrBootTime : IBootTime
    {
        protected IMyLog Logger;
        protected XDevBasic XDev;

        public event EventHandler<DevGIdTStruEventArgs<DevGetBootTimeRes>> GetBootTimeResEvent;

        public GnrBootTime(IMyLog logger, XDevBasic xDev)
        {
            this.Logger = logger;
            this.XDev = xDev;
        }

        public void HandleGetBootTimeRes(DevGetBootTimeRes res)
        {
            this.Logger?.Debug("HandleGetBootTimeRes:");
            // Task.Run raises the event asynchronously, so handlers may run on another thread
            // after this method returns.
            var handler = this.GetBootTimeResEvent;
            Task.Run(() => handler?.Invoke(
                this,
                new DevGIdTStruEventArgs<DevGetBootTimeRes>
                {
                    GId = this.XDev.GId,
                    Data = res
                }));
        }

        public Error SendGetBootTimeReq(byte seq)
        {
            // This command id comes from MsgId.En, unlike the DevSaBwMsgId ids in the sibling modules.
            byte[] data = DevU8SeqReq.ToBin((ushort)MsgId.En.DevGetBootTimeReq, seq);
            return this.XDev.SendToBleConnector(data);
        }
    }
}
