/*
 * Contract for the sensing-lock module: it exposes the current DevCtrlSensLockCfg, takes new ones
 * through UpdateSensLockConfig and raises SensLockChanged with the GId and config.
 */
using ns.tellania.xdevdata.dev.control;
using System;
using garsator.app.elsalin.Data.Dev.Args;

namespace garsator.app.elsalin.Data.Dev.Control.SensLock
{
    /// <summary>
    /// 手机传感锁（手机出现时自动开锁，手机离开时自动锁车）
    /// </summary>
    public interface ISensLockModule
    {
        event EventHandler<DevCtrlSensLockCfgArgs> SensLockChanged;

        DevCtrlSensLockCfg SensLockCfg { get; }

        void UpdateSensLockConfig(DevCtrlSensLockCfg cfg);

        /// <summary>
        /// 检查当前商量商品是否支持手机传感锁
        /// </summary>
        /// <returns></returns>
        bool SupportSensLock();
    }
}
