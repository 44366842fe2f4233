/*
 * Holds one packed block of sensor and automation settings and decides when two such blocks carry
 * the same values. The properties are plain settings with no logic of their own. Equals is the
 * only behaviour: it compares every property declared here, one at a time, and stops at the first
 * difference. Members inherited from GarsatorItem take no part in the comparison.
 */
using ns.tellania.cmn;
using System.Runtime.InteropServices;

namespace ns.tellania.xdevdata.dev.control 
{
    /// <summary>
    /// With sequential layout and Pack = 1, the backing fields follow the property declaration
    /// order with no padding between them, so moving, adding or retyping a property changes the
    /// byte layout of this class.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Sens3Config : GarsatorItem
    {        
        /// <summary>
        /// 0-15 取值-1时永不超时 单位：分钟
        /// </summary>
        public byte  WhlStill      {get;set;}
        
        /// <summary>
        /// 0-15 取值-1时永不采用
        /// </summary>
        public byte NotChkVbrt     {get;set;}
        
        /// <summary>
        /// 由于布防下门动作奇怪的对应，这里实际上是 0：开锁-解防 1：执行继电器  2：关锁-布防 3：开启保护  - 0123
        /// </summary>
        public byte CloseAct       {get;set;} 
        
        /// <summary>
        /// 0不离车，1解防，2执行继电器0.5s，3离车保护
        /// </summary>
        public byte AwayAct        {get;set;}
        
        /// <summary>
        /// 1-5 越小越灵敏，和WhlMvSensLvl相同
        /// </summary>
        public byte VbrtSensLvl    {get;set;} 
        public byte WhlMvSensLvl   {get;set;}
        
        /// <summary>
        /// 布防器有蓝牙停止0三次不执行自动操作
        /// </summary>
        public byte DisarmNoSense  {get;set;}         
        public byte CheckStopTmoSec{get;set;}  
                   
        /// <summary>
        /// 运动启动阈值
        /// </summary>
        public sbyte StartAvgRssi       {get;set;} 
        /// <summary>
        /// As a ushort this window holds at most 65535.
        /// </summary>
        public ushort StartAvgWndMs     {get;set;} 
        public ushort StartTailWndMs    {get;set;}
        
        /// <summary>
        /// 运动完成阈值
        /// </summary>
        public sbyte StopAvgRssi        {get;set;} 
        /// <summary>
        /// Same 65535 ceiling as the start window.
        /// </summary>
        public ushort StopAvgWndMs      {get;set;} 
        public ushort StopTailWndMs     {get;set;}
        public byte  ExitOksSndCnt      {get;set;}        
        
        public Sens3Config()
        {
        }

        /// <summary>
        /// Instances of derived classes also pass this test, since as accepts derived types; null
        /// or any unrelated type returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var comp = obj as Sens3Config;
            if(comp is null)
            {
                return false;
            }
            // The same instance returns true before any field is compared.
            if(ReferenceEquals(this, comp))
            {
                return true;
            }
            // The grouped checks act like one long chain: a single mismatched property, for
            // example AwayAct 1 against 3, returns false without looking at the rest.
            if(
            WhlStill != comp.WhlStill ||
            NotChkVbrt != comp.NotChkVbrt ||
            CloseAct != comp.CloseAct ||
            AwayAct != comp.AwayAct)
            {
                return false;
            }
            if(DisarmNoSense    != comp.DisarmNoSense)
            {
                return false;
            }
            if(            
            VbrtSensLvl != comp.VbrtSensLvl ||
            WhlMvSensLvl != comp.WhlMvSensLvl)
            {
                return false;
            }
            if(CheckStopTmoSec   != comp.CheckStopTmoSec)
            {
                return false;
            }
            if(
            StartAvgRssi != comp.StartAvgRssi ||
            StartAvgWndMs != comp.StartAvgWndMs ||
            StartTailWndMs != comp.StartTailWndMs)
            {
                return false;
            }
            if(
            StopAvgRssi != comp.StopAvgRssi ||
            StopAvgWndMs != comp.StopAvgWndMs ||
            StopTailWndMs != comp.StopTailWndMs)
            {
                return false;
            }
            if(ExitOksSndCnt   != comp.ExitOksSndCnt)
            {
                return false;
            }
            // Reached only when all fifteen declared properties match.
            return true;
        }
    }
}
