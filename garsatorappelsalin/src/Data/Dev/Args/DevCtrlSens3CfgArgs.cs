/*
 * Event data carrying a device GId with its Sens3Config, the payload of
 * ISens3Module.DevCtrlSens3CfgUpdateEvent.
 */
using ns.tellania.xdevdata.dev.control;
using System;

namespace garsator.app.elsalin.Data.Dev.Args
{
    public class DevCtrlSens3CfgArgs : EventArgs
    {
        public DevCtrlSens3CfgArgs(String devGId, Sens3Config cfg)
        {
            DevGId = devGId;
            Cfg = cfg;
        }

        public String DevGId { get; set; }
        public Sens3Config Cfg { get; set; }
    }
}
