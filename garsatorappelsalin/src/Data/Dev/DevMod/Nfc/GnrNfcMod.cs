/*
 * Holds the NFC configuration last reported by one device and exchanges get and set requests for
 * it over the device's BLE connector. The Send methods only build and transmit frames. The Handle
 * methods replace the cached config with the response's config, or with null when Rslt is
 * negative, and then raise CfgUpdateEvent with the device's GId. IsLegal and AdjustCfg check
 * OffToWorkState against the allowed values 1 and 2.
 */
using ns.tellania.cmn.error;
using ns.lib.common;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.nfc;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.res;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod.Nfc
{
    public class GnrNfcMod : INfcMod
    {
        /// <summary>
        /// Provides the GId, Name, Logger and BLE send path for this module.
        /// </summary>
        protected XDevBasic xdev;

        public GnrNfcMod(XDevBasic xdev)
        {
            this.xdev = xdev;
        }

        /// <summary>
        /// A new collection is built on each access, allowing 1 and 2 with 1 as the default.
        /// </summary>
        public VaCollect_T<byte> OffToWorkStateCol => new VaCollect_T<byte>(
            new List<byte>() { 0x01, 0x02 },
            0x01
            );

        /// <summary>
        /// Null until a successful response is handled, and again after any failed one.
        /// </summary>
        protected DevSaBwNfcCfg? cfg
        { get; set; }
        public DevSaBwNfcCfg? Cfg => this.cfg;

        public event EventHandler<DevGIdTStruEventArgs<DevSaBwNfcCfg>> CfgUpdateEvent;
        /// <summary>
        /// Subscribers run synchronously; Data is null after a failed response.
        /// </summary>
        protected void RaiseCfgUpdateEvent()
        {
            if (this.CfgUpdateEvent != null)
            {
                this.CfgUpdateEvent.Invoke(this,
                    new DevGIdTStruEventArgs<DevSaBwNfcCfg>
                    {
                        GId = this.xdev.GId,
                        Data = this.Cfg
                    });
            }
        }

        /// <summary>
        /// Only OffToWorkState is checked; Flg and the reserved bytes are accepted as they are.
        /// </summary>
        public virtual bool IsLegal(DevSaBwNfcCfg c)
        {
            if (!this.OffToWorkStateCol.IsContain(c.OffToWorkState))
            {
                return false;
            }

            return true;
        }

        public virtual DevSaBwNfcCfg AdjustCfg(DevSaBwNfcCfg c)
        {
            // The struct is created without new, so every field is assigned below before it is
            // returned.
            DevSaBwNfcCfg cfg;

            cfg.Flg = c.Flg;

            if (this.OffToWorkStateCol.IsContain(c.OffToWorkState))
            {
                cfg.OffToWorkState = c.OffToWorkState;
            }
            else
            {
                // The literal 0x01 matches the collection's default value.
                cfg.OffToWorkState = 0x01;
            }

            // Reserved bytes are passed through unchanged.
            cfg.Rsv0 = c.Rsv0;
            cfg.Rsv1 = c.Rsv1;

            return cfg;
        }


        //------------------------------------------------

        public virtual Error SendGetNfcCfgReq(byte seq)
        {
            // The get request is only the message id and the sequence byte.
            byte[] data = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetNfcCfgReq, seq);
            return this.xdev.SendToBleConnector(data);
        }

        public virtual void HandleGetNfcCfgRes(DevSaBwSGNfcCfgRes res)
        {
            // Braces are doubled so that the JSON survives as literal text in a composite format
            // string.
            this.xdev.Logger?.Debug("HandleGetNfcCfgRes, gid/name:"
                + this.xdev.GId + "/" + this.xdev.Name
                + ", res:\r\n"
                + JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));

            // A negative Rslt clears the cache before the event, so subscribers see null.
            if (res.Rslt < 0)
            {
                this.cfg = null;
            }
            else
            {
                this.cfg = res.Cfg;
            }

            this.RaiseCfgUpdateEvent();
        }
        //--------------------------------------------------

        public virtual Error SendSetNfcCfgReq(byte seq, DevSaBwNfcCfg cfg)
        {
            // Sends the given config as is; running it through IsLegal or AdjustCfg is up to the
            // caller.
            byte[] data = DevSaBwSetNfcCfgReq.ToBin(seq, cfg);
            return this.xdev.SendToBleConnector(data);
        }

        public virtual void HandleSetNfcCfgRes(DevSaBwSGNfcCfgRes res)
        {
            this.xdev.Logger?.Debug("HandleSetNfcCfgRes, gid/name:"
                + this.xdev.GId + "/" + this.xdev.Name
                + ", res:\r\n"
                + JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));

            // On success the cache holds the config echoed by the device.
            if (res.Rslt < 0)
            {
                this.cfg = null;
            }
            else
            {
                this.cfg = res.Cfg;
            }

            this.RaiseCfgUpdateEvent();
        }
    }
}
