using System;

namespace garsator.app.elsalin.Data.Dev.DevMod
{
    /// <summary>
    /// 电池相关属性
    /// </summary>
    public interface IBatMod
    {
        /// <summary>
        /// 电池电压（毫伏特）
        /// </summary>
        UInt32 BatVoltageInMv { get; }
    }
}
