using ns.tellania.cmn;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ns.tellania.xdevdata.wave
{
    /// <summary>
    /// 客户型号波形
    /// </summary>
    public class CustomerModelActionWave
    {
        /// <summary>
        /// 客户名字
        /// </summary>
        [JsonProperty("customerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        [JsonProperty("customerId")]
        public uint CustomerId { get; set; }


        /// <summary>
        /// 型号 - 方波波形
        /// </summary>
        [JsonProperty("modelActionSequareWaveDic")]
        public Dictionary<string , VersionAction_T_Wave<SequareWave>> ModelActionSequareWaveDic { get; set; }

        /// <summary>
        /// 型号 - 电路层面波形
        /// </summary>
        [JsonProperty("modelActionXRawWaveDic")]
        public Dictionary<string, VersionAction_T_Wave<XRawWave>> ModelActionXRawWaveDic { get; set; }

        /// <summary>
        /// 获取方波波形列表
        /// </summary>
        /// <param name="modelName">设备型号字符串</param>
        /// <param name="version">设备版本</param>
        /// <returns>返回获取的结果</returns>
        public List<Action_T_Wave<SequareWave>> GetActionSequareWaves(string modelName , byte version)
        {
            VersionAction_T_Wave<SequareWave> action2SequareWaveList = null;
            // A null dictionary or an unknown model leaves the entry null, and null is returned. A
            // null modelName throws inside TryGetValue.
            ModelActionSequareWaveDic?.TryGetValue(modelName , out action2SequareWaveList);
            // The caller gets null for an unknown model, but gets an empty list for a known model
            // whose version is out of range.
            if (action2SequareWaveList == null) return null;

            // Returns the shared ActWaveList instance, so a caller that changes it changes the
            // stored configuration.
            return action2SequareWaveList.GetActionWaves(version);
        }

        /// <summary>
        /// 获取电路层面波形列表
        /// </summary>
        /// <param name="modelName">设备型号字符串</param>
        /// <param name="version">设备版本</param>
        /// <returns>返回获取的结果</returns>
        public List<Action_T_Wave<XRawWave>> GetActionRawWaves(string modelName, byte version)
        {
            VersionAction_T_Wave<XRawWave> action2RawWaveList = null;
            ModelActionXRawWaveDic?.TryGetValue(modelName, out action2RawWaveList);
            // Same rule as for square waves: null means the model is unknown.
            if (action2RawWaveList == null) return null;

            return action2RawWaveList.GetActionWaves(version);
        }

    }


    /// <summary>
    /// 方波
    /// </summary>
    public class SequareWave
    {

        /// <summary>
        /// 脉冲数量
        /// </summary>
        [JsonProperty("pulseNum")]
        public ushort PulseNum { get; set; }

        /// <summary>
        /// 预热等级
        /// </summary>
        [JsonProperty("warmUpLvl")]
        public byte WarmUpLvl { get; set; }

        /// <summary>
        /// 预热时间
        /// </summary>
        [JsonProperty("warmUpUs")]
        public uint WarmUpUs { get; set; }

        /// <summary>
        /// 预热后半部分等级
        /// </summary>
        [JsonProperty("pulsePreHalfLvl")]
        public byte PulsePreHalfLvl { get; set; }

        /// <summary>
        /// 脉冲的前半部分时间
        /// </summary>
        [JsonProperty("pulsePreHalfUs")]
        public uint PulsePreHalfUs { get; set; }

        /// <summary>
        /// 脉冲的后半部分时间
        /// </summary>
        [JsonProperty("pulseLastHalfUs")]
        public uint PulseLastHalfUs { get; set; }

        /// <summary>
        /// 清洁等级
        /// </summary>
        [JsonProperty("cleanUpLvl")]
        public byte CleanUpLvl { get; set; }


        /// <summary>
        /// 清洁时间
        /// </summary>
        [JsonProperty("cleanUpUs")]
        public uint CleanUpUs { get; set; }

    }


    /// <summary>
    /// 版本 - 动作 - T波形
    /// </summary>
    /// <typeparam name="T">T波形</typeparam>
    public class VersionAction_T_Wave<T>
    {
        /// <summary>
        /// 支持的版本区间列表
        /// 不可以为 空，最少也需要包含一个版本区间
        /// </summary>
        [JsonProperty("supportVersionList")]
        public List<VersionRange> SupportVersionList { get; set; }

        /// <summary>
        /// 动作 - T波形表
        /// 不可以为 空，最少也需要包含一个波形
        /// </summary>
        [JsonProperty("actWaveList")]
        public List<Action_T_Wave<T>> ActWaveList { get; set; }


        /// <summary>
        /// 获取指定版本的动作波形列表
        /// </summary>
        /// <param name="version">指定的版本</param>
        /// <returns>返回相应版本的动作波形列表</returns>
        public List<Action_T_Wave<T>> GetActionWaves(byte version)
        {
            // 版本在支持的版本区间里： 如果版本范围列表为 null， 那么默认就不支持该版本的任何动作
            var some = (SupportVersionList ?? new List<VersionRange>()).Where(verRange => verRange.IsInclude(version)).Take(1);
            // No matching range gives an empty list here, where GetWaves gives null. Callers rely
            // on telling these two apart.
            if (!some.Any())
                return new List<Action_T_Wave<T>>();

            // Every action is returned once any single range matches, because ranges are not tied
            // to particular actions. This can be null if actWaveList is missing from the JSON.
            return ActWaveList;
        }


        /// <summary>
        /// 获取指定版本的波形列表
        /// </summary>
        /// <param name="version">指定的版本</param>
        /// <returns>返回相应版本的波形列表</returns>
        public List<Action_T_Wave<T>> GetWaves(byte version)
        {
            // 版本在支持的版本区间里： 如果版本范围列表为 null， 那么默认就不支持该版本的任何动作
            var some = (SupportVersionList ?? new List<VersionRange>()).Where(verRange => verRange.IsInclude(version)).Take(1);
            // This returns null rather than an empty list when the version is not supported.
            if (!some.Any())
                return null;

            return ActWaveList;
        }
    }

    /// <summary>
    /// 版本范围
    /// </summary>
    public class VersionRange
    {
        /// <summary>
        /// 版本起始
        /// </summary>
        [JsonProperty("start")]
        public byte Start { get; set; }

        /// <summary>
        /// 版本结束
        /// </summary>
        [JsonProperty("end")]
        public byte End { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public VersionRange()
        {

        }
        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="start">版本起始</param>
        /// <param name="end">版本结束</param>
        public VersionRange(byte start , byte end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// 判断是否包含指定的版本
        /// </summary>
        /// <param name="ver">版本</param>
        /// <returns>返回判断结果</returns>
        public bool IsInclude(byte ver)
        {
            // Both bounds are inclusive. Start=3, End=5 includes 3, 4 and 5. If Start > End, the
            // range includes nothing.
            return ver >= Start && ver <= End ? true : false;
        }
    }


    /// <summary>
    /// 电路原始波形
    /// </summary>
    public class XRawWave
    {
        /// <summary>
        /// 一个TU的us
        /// </summary>
        [JsonProperty("tuInUs")]
        public uint TUInUs = 0;

        /// <summary>
        /// 电平项列表
        /// </summary>
        [JsonProperty("lvlItemList")]
        public List<DevXRawWaveLvlItem> LvlItemList { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public XRawWave()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tUInUs">一个TU的us</param>
        /// <param name="lvlItemList">电平项列表</param>
        public XRawWave(uint tUInUs , List<DevXRawWaveLvlItem> lvlItemList)
        {
            // The total duration of a wave is TUInUs multiplied by the sum of TUNum. For example,
            // 10 µs with items of 4 and 6 TU gives 100 µs.
            TUInUs = tUInUs;
            LvlItemList = lvlItemList;
        }
    }


    /// <summary>
    /// 设备原始电平项
    /// </summary>
    public class DevXRawWaveLvlItem
    {
        /// <summary>
        /// 原始电平等级 （一般而言，0为 平直）
        /// </summary>
        [JsonProperty("lvl")]
        public byte Lvl { get; set; }

        /// <summary>
        /// 原始 TU数量
        /// </summary>
        [JsonProperty("tuNum")]
        public byte TUNum { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DevXRawWaveLvlItem()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Lvl">原始电平等级 （一般而言，0为 平直)</param>
        /// <param name="tuNum">原始 TU数量</param>
        public DevXRawWaveLvlItem(byte Lvl , byte tuNum)
        {
            // The parameter name shadows the property, so the assignment needs this.
            this.Lvl = Lvl;
            TUNum = tuNum;
        }
    }

}
