/*
 * Holds the OSK configuration last reported by one device and exchanges get and set requests for
 * it over the device's BLE connector. The Handle methods store the response's config, or null when
 * Rslt is negative, and then raise OSKCfgUpdateEvent with the device's GId. IsLegal and AdjustCfg
 * apply three rules. OffToWorkState must be 1 or 2. The send count packed into OffRsv4bhSndCnt4bl
 * must be within 1–5. DisarmEfctSec must be within 0–60 or equal the forever marker.
 */
using ns.tellania.cmn.error;
using ns.lib.common;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.osk;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.res;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod.OSK
{
    public class GnrOSKMod : IOSKMod
    {
        /// <summary>
        /// Provides the GId, Name, Logger and BLE send path.
        /// </summary>
        protected XDevBasic xdev;

        public GnrOSKMod(XDevBasic xd)
        {
            this.xdev = xd;
        }

        /// <summary>
        /// A new collection is built on each access, allowing 1 and 2 with 1 as the default.
        /// </summary>
        public VaCollect_T<byte> OffToStateCol => new VaCollect_T<byte>(
            new List<byte>() { 0x01, 0x02 },
            0x01
            );

        /// <summary>
        /// Virtual, so a subclass can change the allowed send count range of 1 to 5, default 3.
        /// </summary>
        public virtual VaRangeAlm_T<byte> SndTmsRange => new VaRangeAlm_T<byte>
        {
            Min = 1,
            Max = 5,
            Default = 3,
            LowAlm = 1,
            HighAlm = 5,
        };

        /// <summary>
        /// Null until a successful response, and after any failed one.
        /// </summary>
        protected DevSaBwOSKCfg? cfg
        {
            get; set;
        }
        public DevSaBwOSKCfg? Cfg => this.cfg;

        /// <summary>
        /// 0 to 60 seconds with default 0; the forever value is accepted separately.
        /// </summary>
        public VaRangeAlm_T<ushort> DisarmEfctSecRange => new VaRangeAlm_T<ushort>
        {
            Min = 0,
            Max = 60,
            Default = 0,
            LowAlm = 0,
            HighAlm = 60,
        };

        // 永久解除防拆
        public ushort DisarmEfctForEverSec => 0xffee;


        public event EventHandler<DevGIdTStruEventArgs<DevSaBwOSKCfg>> OSKCfgUpdateEvent;
        /// <summary>
        /// Subscribers run synchronously; Data is null after a failed response.
        /// </summary>
        protected void RaiseCfgUpdateEvent()
        {
            if (OSKCfgUpdateEvent != null)
            {
                this.OSKCfgUpdateEvent.Invoke(this, new DevGIdTStruEventArgs<DevSaBwOSKCfg> { GId = this.xdev.GId, Data = this.Cfg });
            }
        }

        public virtual bool IsLegal(DevSaBwOSKCfg cfg)
        {
            if (!this.OffToStateCol.IsContain(cfg.OffToWorkState))
            {
                return false;
            }

            // The send count shares its byte with other bits and is extracted before the range
            // check.
            byte sndTms = DevSaBwOSKCfg.GetSndCnt(cfg.OffRsv4bhSndCnt4bl);
            if (!this.SndTmsRange.IsLegal(sndTms))
            {
                return false;
            }

            // A value outside 0–60 passes only if it equals DisarmEfctForEverSec exactly.
            if (!this.DisarmEfctSecRange.IsLegal(cfg.DisarmEfctSec)
                && this.DisarmEfctForEverSec != cfg.DisarmEfctSec)
            {
                return false;
            }

            return true;
        }

        public virtual DevSaBwOSKCfg AdjustCfg(DevSaBwOSKCfg c)
        {
            // Starts from the struct's defaults, then copies the caller's fields and repairs each
            // illegal one.
            DevSaBwOSKCfg cfg = DevSaBwOSKCfg.GetDefault();

            cfg.OffToWorkState = c.OffToWorkState;
            cfg.OffRsv4bhSndCnt4bl = c.OffRsv4bhSndCnt4bl;
            if (!this.OffToStateCol.IsContain(c.OffToWorkState))
            {
                cfg.OffToWorkState = this.OffToStateCol.Default;
            }

            byte sndTms = DevSaBwOSKCfg.GetSndCnt(c.OffRsv4bhSndCnt4bl);
            if (!this.SndTmsRange.IsLegal(sndTms))
            {
                // When the count is out of range, the whole packed byte is replaced by the value
                // of SndTmsRange.Default, not just its count bits.
                cfg.OffRsv4bhSndCnt4bl = SndTmsRange.Default;
            }

            if (!this.DisarmEfctSecRange.IsLegal(c.DisarmEfctSec) 
                && this.DisarmEfctForEverSec != c.DisarmEfctSec)
            {
                // An illegal disarm time becomes 0, the same as DisarmEfctSecRange.Default.
                cfg.DisarmEfctSec = 0;
            }
            else
            {
                cfg.DisarmEfctSec = c.DisarmEfctSec;
            }

            // Reserved fields are copied unchanged.
            cfg.Rsv0 = c.Rsv0;
            cfg.Rsv1 = c.Rsv1;

            return cfg;
        }

        //---------------------------------------------------------------

        public Error SendGetOSKCfgReq(byte seq)
        {
            // The get request is only the message id and the sequence byte.
            byte[] data = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetOSKCfgReq, seq);
            return this.xdev.SendToBleConnector(data);
        }

        public void HandleGetOSKCfgRes(DevSaBwSGOSKCfgRes res)
        {
            // Braces are doubled so that the JSON stays literal in a composite format string.
            this.xdev.Logger?.Debug("HandleGetOSKCfgRes, gid/name"
                + this.xdev.GId + "/" + this.xdev.Name + ", res:\r\n"
                + JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));

            // A negative Rslt clears the cache before the event is raised.
            if (res.Rslt < 0)
            {
                this.cfg = null;
             }
            else
            {
                this.cfg =  res.Cfg;
            }

            this.RaiseCfgUpdateEvent();
        }

        //------------------------------------------------

        public Error SendSetOSKCfgReq(byte seq, DevSaBwOSKCfg cfg)
        {
            // Sends the given config without validation.
            byte[] data = DevSaBwSetOSKCfgReq.ToBin(seq, cfg);
            return this.xdev.SendToBleConnector(data);
        }

        public void HandleSetOSKCfgRes(DevSaBwSGOSKCfgRes res)
        {
            this.xdev.Logger?.Debug("HandleSetOSKCfgRes, gid/name"
                + this.xdev.GId + "/" + this.xdev.Name + ", res:\r\n"
                + JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));

            if (res.Rslt < 0)
            {
                this.cfg = null;
            }
            else
            {
                // The cache holds the config returned in the response.
                this.cfg = res.Cfg;
            }

            this.RaiseCfgUpdateEvent();
        }
    }
}
