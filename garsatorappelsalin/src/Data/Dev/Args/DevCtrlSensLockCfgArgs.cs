/*
 * Event data carrying a device GId with its DevCtrlSensLockCfg, the payload type of
 * ISensLockModule.SensLockChanged.
 */
using ns.tellania.xdevdata.dev.control;
using System;

namespace garsator.app.elsalin.Data.Dev.Args
{
    public class DevCtrlSensLockCfgArgs : EventArgs
    {
        public DevCtrlSensLockCfgArgs(string devGId, DevCtrlSensLockCfg cfg)
        {
            DevGId = devGId;
            Cfg = cfg;
        }

        public String DevGId { get; set; }
        public DevCtrlSensLockCfg Cfg { get; set; }
    }
}
