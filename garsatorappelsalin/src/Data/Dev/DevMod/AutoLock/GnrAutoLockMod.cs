/*
 * Holds the auto-lock configuration last reported by one device and sends get and set requests for
 * it through that device's BLE connector. The Send methods only transmit data. The cache changes
 * only in the two Handle methods, which store the returned config on success, store null on
 * failure, and then raise CfgUpdateEvent with the device's GId. IsLegal and AdjustCfg check and
 * repair a config against a 30–600 second range.
 */
using ns.tellania.cmn.error;
using ns.lib.common;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.AutoLock;
using ns.protocol.xdev.sabw.req;
using ns.protocol.xdev.sabw.res;
using Newtonsoft.Json;
using System;
using garsator.app.elsalin.Data.Args;

namespace garsator.app.elsalin.Data.Dev.DevMod.AutoLock
{
    public class GnrAutoLockMod : IAutoLockMod
    {
        /// <summary>
        /// Supplies the GId, Name and Logger used here, and the BLE send path.
        /// </summary>
        protected XDevBasic xdev;

        public GnrAutoLockMod(XDevBasic xdev)
        {
            this.xdev = xdev;
        }

        /// <summary>
        /// Null until a successful response arrives, and reset to null by any failed one.
        /// </summary>
        protected DevSaBwAutoLockCfg? cfg
        { get; set; }
        public DevSaBwAutoLockCfg? Cfg => this.cfg;

        /// <summary>
        /// A new range object is built on each access: 30 to 600 seconds, with 300 as the default.
        /// </summary>
        public VaRangeAlm_T<ushort> SecRange => new VaRangeAlm_T<ushort>
        {
            Min = 30,
            Default = 300,
            Max = 600,
            LowAlm = 30,
            HighAlm = 600,
        };

        public event EventHandler<DevGIdTStruEventArgs<DevSaBwAutoLockCfg>> CfgUpdateEvent;
        /// <summary>
        /// Runs subscribers synchronously on the caller's thread; after a failed response Data is
        /// null.
        /// </summary>
        protected void RaiseCfgUpdateEvent()
        {
            if (this.CfgUpdateEvent != null)
            {
                this.CfgUpdateEvent.Invoke(this,
                    new DevGIdTStruEventArgs<DevSaBwAutoLockCfg>
                    {
                        GId = this.xdev.GId,
                        Data = this.Cfg
                    });
            }
        }

        /// <summary>
        /// Sec must fall within SecRange and both reserved fields must be 0; Flg is not checked.
        /// </summary>
        public virtual bool IsLegal(DevSaBwAutoLockCfg c)
        {
            if (!this.SecRange.IsLegal(c.Sec) || c.Rsv0 != 0 || c.Rsv1 != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only Sec is repaired; Flg and the reserved fields are copied, so the result passes
        /// IsLegal only if Rsv0 and Rsv1 were already 0.
        /// </summary>
        public virtual DevSaBwAutoLockCfg AdjustCfg(DevSaBwAutoLockCfg c)
        {
            DevSaBwAutoLockCfg cfg = new DevSaBwAutoLockCfg();

            cfg.Flg = c.Flg;
            cfg.Sec = 
                this.SecRange.IsLegal(c.Sec) ? c.Sec : this.SecRange.Default;

            cfg.Rsv0 = c.Rsv0;
            cfg.Rsv1 = c.Rsv1;

            return cfg;
        }


        //------------------------------------------------

        public virtual Error SendGetAutoLockCfgReq(byte seq)
        {
            // The request carries just the message id and the sequence byte.
            byte[] data = DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetAutoLockCfgReq, seq);
            return this.xdev.SendToBleConnector(data);
        }

        public virtual void HandleGetAutoLockCfgRes(DevSaBwSGAutoLockCfgRes res)
        {
            // Braces in the JSON are doubled, the escape that .NET composite format strings use
            // for literal braces.
            this.xdev.Logger?.Debug("HandleGetAutoLockCfgRes, gid/name:"
                + this.xdev.GId + "/" + this.xdev.Name + ", res:\r\n" + JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));

            // A negative Rslt means failure; clearing the cache stops Cfg from returning an older
            // value.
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

        //---------------------------------------------------------------
        public virtual Error SendSetAutoLockCfgReq(byte seq, DevSaBwAutoLockCfg cfg)
        {
            byte[] data = DevSaBwSetAutoLockCfgReq.ToBin(seq, cfg);
            return this.xdev.SendToBleConnector(data);
        }

        public virtual void HandleSetAutoLockCfgRes(DevSaBwSGAutoLockCfgRes res)
        {
            this.xdev.Logger?.Debug("HandleSetAutoLockCfgRes, gid/name:"
                + this.xdev.GId + "/" + this.xdev.Name + ", res:\r\n" + JsonConvert.SerializeObject(res).Replace("{", "{{").Replace("}", "}}"));

            if (res.Rslt < 0)
            {
                this.cfg = null;
            }
            else
            {
                // The cache takes the config returned in the response, not the one that was sent.
                this.cfg = res.Cfg;
            }

            this.RaiseCfgUpdateEvent();
        }
    }
}
