/*
 * Fixed limits and a default for the SensLock configuration, a legality check against those
 * limits, conversion to the packed device struct, and a linear RSSI-to-distance estimate.
 * Everything is static and built from the constants declared here.
 */
using ns.tellania.xdevdata.dev.control;
using ns.protocol.xdev.sabw.sens;
using System;

namespace garsator.app.elsalin.Data.Dev.Control.SensLock
{
    public class SensLockConfigRule
    {
        // RSSI: -100 =< rssi <= -70
        // DisanceCm: 600(cm) ~ 300(cm)
        public const sbyte NearestRssiTh = -70;  // 最近
        public const UInt16 NearestRssiDistanceCm = 300;
        public const sbyte FastestRssiTh = -100; // 最快
        public const UInt16 FastestRssiDistanceCm = 600;

        public const sbyte DefaultRssiTh = -80;


        public const byte MaxVbrtSensLvl = 3;
        public const byte MaxWhlMvSensLvl = 3;

        // --------------------------------------------------------
        // 500ms ~ 1500ms
        public const UInt16 MinVbrtSamPeroidMs = 500;
        public const UInt16 MaxVbrtSamPeroidMs = 1500;

        /// <summary>
        /// Every field that IsLegal checks falls inside its limits here (-80, 900 ms, 3 s, levels 1
        /// and 2, VbrtInact 1), so the default passes IsLegal.
        /// </summary>
        public static DevCtrlSensLockCfg GetDefault()
        {
            return new DevCtrlSensLockCfg
            {
                VbrtInact = 0x01,
                WhlStill = 0x01,
                AutoLock = 0x00,
                RssiTh = DefaultRssiTh,
                VbrtSensLvl = 0x01,
                VbrtSamPeroidMs = 900,
                WhlMvSensLvl = 0x02,
                CheckStopTmoSec = DefaultStopTmoSec,
                BleDisAlarmIntMs = 3000,
            };
        }

        // 2(min)~5(max)
        public const byte MinStopTmoSec = 2;
        public const byte DefaultStopTmoSec = 3;
        public const byte MaxStopTmoSec = 5;

        /// <summary>
        /// Requires a nonzero VbrtInact; WhlStill, AutoLock and BleDisAlarmIntMs are not checked,
        /// and the sensitivity levels are only bounded from above.
        /// </summary>
        public static bool IsLegal(DevCtrlSensLockCfg cfg)
        {
            if (null == cfg)
            {
                return false;
            }

            if (0 == cfg.VbrtInact)
            {
                return false;
            }

            // -100 =< rssi <= -70
            if (cfg.RssiTh > NearestRssiTh || cfg.RssiTh < FastestRssiTh)
            {
                return false;
            }

            if (cfg.VbrtSensLvl > MaxVbrtSensLvl
                || cfg.WhlMvSensLvl > MaxWhlMvSensLvl)
            {
                return false;
            }

            if (cfg.VbrtSamPeroidMs > MaxVbrtSamPeroidMs
                || cfg.VbrtSamPeroidMs < MinVbrtSamPeroidMs)
            {
                return false;
            }

            if (cfg.CheckStopTmoSec < MinStopTmoSec
                || cfg.CheckStopTmoSec > MaxStopTmoSec)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The struct local is created without new, so C# requires every field, the reserved ones
        /// included, to be assigned before it is returned.
        /// </summary>
        public static  DevSaBwSensLockCfg FetchDevSaBwSensLockCfg(DevCtrlSensLockCfg cfg)
        {
            DevSaBwSensLockCfg s;

            s.Flg = 0x00;
            s.Flg = DevSaBwSensLockFlg.SetVbrtInact(s.Flg, cfg.VbrtInact > 0);
            s.Flg = DevSaBwSensLockFlg.SetWhlStill(s.Flg, cfg.WhlStill > 0);
            s.Flg = DevSaBwSensLockFlg.SetAutoLock(s.Flg, cfg.AutoLock > 0);

            s.VbrtSensLvl = cfg.VbrtSensLvl;
            // Integer division into 100 ms units: 900 ms becomes 9 and 950 ms also becomes 9;
            // quotients above 255 make Convert.ToByte throw.
            s.VbrtSamPeroid100Ms = Convert.ToByte(cfg.VbrtSamPeroidMs / 100);
            
            s.WhlMvLvl = cfg.WhlMvSensLvl;
            s.ChkStopTmoSec = cfg.CheckStopTmoSec;
            // For example, the default 3000 ms alarm interval is sent as 30.
            s.DisAlmInt100Ms = Convert.ToByte(cfg.BleDisAlarmIntMs / 100);
            s.Rsv0 = 0;
            s.Rsv1 = 0;
            s.Rsv2 = 0;

            return s;
        }

        // 控制器内有相关的处理，但可能与此处存在不同。此处用于在用户
        // 设置配置参数的表格时，实时显示相关转换值以让用户知道相关参数
        // 的实际通信，实际距离等
        // RSSI: -100 =< rssi <= -70
        // DisanceCm: 600(cm) ~ 300(cm)

        public static double CalcDistance(sbyte rssi)
        {
            Int32 maxDistance = FastestRssiDistanceCm - NearestRssiDistanceCm;
            Int32 maxRssi = NearestRssiTh - FastestRssiTh;

            double delta = Convert.ToDouble(maxDistance)
                / Convert.ToDouble(maxRssi);

            // Only the near end is clamped; values below -100 extrapolate past 600 cm, so -110
            // gives 700 cm.
            if (rssi > NearestRssiTh)
            {
                return NearestRssiDistanceCm;
            }

            Int32 rssiDelta = NearestRssiTh - rssi;

            return NearestRssiDistanceCm + delta * rssiDelta;
        }
    }
}
