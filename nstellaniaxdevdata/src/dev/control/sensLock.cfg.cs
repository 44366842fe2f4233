/*
 * Carries the sens lock settings as a packed block and compares two blocks value by value. A
 * caller either fills the properties one by one or uses the eight-argument constructor, which sets
 * every property except AutoLock. Equals checks all nine properties, AutoLock included, so a block
 * built through that constructor only equals another whose AutoLock is also 0.
 */
using ns.tellania.cmn;
using System.Runtime.InteropServices;

namespace ns.tellania.xdevdata.dev.control 
{
    /// <summary>
    /// sens lock配置
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DevCtrlSensLockCfg : GarsatorItem
    {
        /// <summary>
        /// 震动等待感应时间，单位：分钟，取值：0-60
        /// </summary>
        public byte VbrtInact { get; set; }

        /// <summary>
        /// 车轮静止等待时间，单位：分钟，取值：0~15
        /// </summary>
        public byte WhlStill { get; set; }
        
        /// <summary>
        /// 自动重锁时间，单位：秒，取值：0-60
        /// 0表示关，大于55时，默认60秒。
        /// </summary>
        public byte AutoLock { get; set; }
        
        /// <summary>
        /// 蓝牙传感器感应距离门限，单位：dBm，取值：-100～-30
        /// </summary>
        public sbyte RssiTh { get; set; }
        
        /// <summary>
        /// 振动传感器敏感度，一共5个等级，取值：1~5
        /// </summary>
        public byte VbrtSensLvl { get; set; }
        
        /// <summary>
        /// 振动传感器采样周期，单位：ms，取值：10～500
        /// </summary>
        public ushort VbrtSamPeroidMs { get; set; }

        /// <summary>
        /// 车轮动传感器敏感度，一共3个等级，取值：1~3
        /// 设置重心偏差a的判断大小。a越大，越加难检测。
        /// </summary>
        public byte WhlMvSensLvl { get; set; }
        
        /// <summary>
        /// 运动完成静止确认时长，单位：秒，取值：0s~5s
        /// </summary>
        public byte CheckStopTmoSec { get; set; }
        
        /// <summary>
        /// 蓝牙断开警报间隔时间，单位：ms，取值：0～60000
        /// 为0时，永远只断开14s.
        /// </summary>
        public ushort BleDisAlarmIntMs { get; set; }

        /// <summary>
        /// Leaves every property at 0; by the AutoLock note, 0 means auto relock is off.
        /// </summary>
        public DevCtrlSensLockCfg()
        {
        }

        /// <summary>
        /// Values are stored as given; nothing here clamps them to the ranges noted on the
        /// properties.
        /// </summary>
        public DevCtrlSensLockCfg(byte vbrtInact, 
        byte whlStill, 
        sbyte rssiTh, 
        byte vbrtSensLvl, 
        ushort vbrtSamPeroidMs, 
        byte whlMvSensLvl, 
        byte checkStopTmoSec, 
        ushort bleDisAlarmIntMs)
        {
            // AutoLock has no parameter, so it keeps its default 0 here.
            VbrtInact = vbrtInact;
            WhlStill = whlStill;
            RssiTh = rssiTh;
            VbrtSensLvl = vbrtSensLvl;
            VbrtSamPeroidMs = vbrtSamPeroidMs;
            WhlMvSensLvl = whlMvSensLvl;
            CheckStopTmoSec = checkStopTmoSec;
            BleDisAlarmIntMs = bleDisAlarmIntMs;
        }

        public override bool Equals(object obj)
        {
            // The is test is false for null, so null returns here and comp below is never null.
            if(false == obj is DevCtrlSensLockCfg)
            {
                return false;
            }
            var comp = obj as DevCtrlSensLockCfg;
            if(ReferenceEquals(this, comp))
            {
                return true;
            }
            // Any mismatch returns false at once; the order of the checks has no effect on the
            // result.
            if(
                AutoLock != comp.AutoLock ||
                VbrtInact != comp.VbrtInact ||
                WhlStill != comp.WhlStill)
            {
                return false;
            }
            if(RssiTh != comp.RssiTh)
            {
                return false;
            }
            if(
                VbrtSensLvl != comp.VbrtSensLvl ||
                VbrtSamPeroidMs != comp.VbrtSamPeroidMs)
            {
                return false;
            }
            if(
                WhlMvSensLvl != comp.WhlMvSensLvl)
            {
                return false;
            }
            if(
                CheckStopTmoSec != comp.CheckStopTmoSec)
            {
                return false;
            }
            if(
                BleDisAlarmIntMs != comp.BleDisAlarmIntMs)
            {
                return false;
            }
            // All nine properties matched.
            return true;
        }
    }
}
