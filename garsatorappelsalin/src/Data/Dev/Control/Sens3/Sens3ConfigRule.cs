/*
 * Checks, repairs and converts a Sens3 sensor configuration against the limits that an
 * ISens3Module reports, and adds two standalone helpers. IsConfigLegal rejects a config that
 * breaks any module limit. AdjustDevCtrlSens3Cfg builds a new config that keeps each legal field
 * and takes the module default for the rest. The two Convert methods map between the app-side
 * config, which uses milliseconds and whole bytes, and the device struct, which uses 100 ms units
 * and packed flag bits. CalcDistance turns an RSSI threshold into centimetres for display, and
 * CalcDevGIdSummary computes a CRC-32. All methods are static and keep no state.
 */
using ns.tellania.xdevdata.dev.control;
using ns.protocol.xdev.sabw.sens3;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garsator.app.elsalin.Data.Dev.Control.Sens3
{
    public class Sens3ConfigRule
    {

        /// <summary>
        /// Returns false at the first failed check and true only if every check passes; a null cfg
        /// is rejected, but sens3Mod is used without a null check.
        /// </summary>
        public static bool IsConfigLegal(ISens3Module sens3Mod, Sens3Config cfg)
        {
            if (null == cfg)
            {
                return false;
            }

            // Where, Take(1) and Any together ask whether CloseAct appears in the module's
            // supported list; an empty list rejects every value.
            if (!sens3Mod.GetSupportCloseAct().Where(
                (byte act) => { return cfg.CloseAct == act; })
                .Take(1).Any())
            {
                return false;
            }

            // AwayAct must likewise be one of the module's supported away actions.
            if (!sens3Mod.GetSupportAwayAct().Where(
                (byte act) => { return cfg.AwayAct == act; })
                .Take(1).Any())
            {
                return false;
            }

            // 遥控锁定不能开启静音；
            if (1 == cfg.AwayAct && cfg.DisarmNoSense > 0)
            {
                // AwayAct 1 fails with any nonzero DisarmNoSense; AwayAct 1 with DisarmNoSense 0
                // still passes.
                return false;
            }

            if (!sens3Mod.VbrtSensLvlItem.IsLegal(cfg.VbrtSensLvl))
            {
                return false;
            }

            if (!sens3Mod.WhlMvSensLvlItem.IsLegal(cfg.WhlMvSensLvl))
            {
                return false;
            }

            if (!sens3Mod.CheckStopTmoSecItem.IsLegal(cfg.CheckStopTmoSec))
            {
                return false;
            }

            // Start and stop averaging and tail windows are each checked against their own module
            // range, in milliseconds.
            if (!sens3Mod.StartAvgWndMsItem.IsLegal(cfg.StartAvgWndMs)
                || !sens3Mod.StartTailWndMsItem.IsLegal(cfg.StartTailWndMs))
            {
                return false;
            }

            if (!sens3Mod.StopAvgWndMsItem.IsLegal(cfg.StopAvgWndMs)
                || !sens3Mod.StopTailWndMsItem.IsLegal(cfg.StopTailWndMs))
            {
                return false;
            }

            // 滞回条件约束~~
            if (cfg.StartAvgRssi < cfg.StopAvgRssi)
            {
                return false;
            }

            // Only StartAvgRssi is range-checked; StopAvgRssi must then equal it minus
            // StartStopHys exactly, e.g. with a hysteresis of 5 and a start of -80 only -85
            // passes.
            if (!sens3Mod.RssiThItem.IsLegal(cfg.StartAvgRssi)
                || sens3Mod.StartStopHys != cfg.StartAvgRssi - cfg.StopAvgRssi)
            {
                return false;
            }

            if (!sens3Mod.ExitOksSndTmsItem.IsLegal(cfg.ExitOksSndCnt))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Performs no validation; it copies the fields into the device struct, packing the flag
        /// fields into Flg and converting millisecond windows to 100 ms units.
        /// </summary>
        public static DevSaBwSens3Cfg ConvertToDevSaBwSens3Cfg(
            Sens3Config cfg)
        {
            DevSaBwSens3Cfg devCfg = new DevSaBwSens3Cfg();

            // ----------------
            devCfg.Flg = 0;
            // Flg starts at 0 and each Set call merges in one field; any nonzero WhlStill,
            // NotChkVbrt or DisarmNoSense becomes a set bit.
            devCfg.Flg = DevSaBwSens3Flg.SetChkWhl(devCfg.Flg, cfg.WhlStill > 0);
            devCfg.Flg = DevSaBwSens3Flg.SetNotChkVbrt(devCfg.Flg, cfg.NotChkVbrt > 0);
            devCfg.Flg = DevSaBwSens3Flg.SetCloseAct(devCfg.Flg, cfg.CloseAct);
            devCfg.Flg = DevSaBwSens3Flg.SetAwayAct(devCfg.Flg, cfg.AwayAct);
            devCfg.Flg = DevSaBwSens3Flg.SetDisarmNoSense(devCfg.Flg, cfg.DisarmNoSense > 0);
            // ----------
            devCfg.VbrtLvl = cfg.VbrtSensLvl;
            devCfg.WhlLvl = cfg.WhlMvSensLvl;

            devCfg.ChkStopTmoSec = cfg.CheckStopTmoSec;

            // --------
            devCfg.StartFlt.AvgRssi = cfg.StartAvgRssi;
            // Integer division drops the remainder, so 950 ms becomes 9 and reads back as 900 ms;
            // Convert.ToByte throws OverflowException for windows of 25600 ms or more.
            devCfg.StartFlt.AvgWnd100Ms = Convert.ToByte(cfg.StartAvgWndMs / 100);
            devCfg.StartFlt.TailWnd100Ms = Convert.ToByte(cfg.StartTailWndMs / 100);

            devCfg.StopFlt.AvgRssi = cfg.StopAvgRssi;
            devCfg.StopFlt.AvgWnd100Ms = Convert.ToByte(cfg.StopAvgWndMs / 100);
            devCfg.StopFlt.TailWnd100Ms = Convert.ToByte(cfg.StopTailWndMs / 100);
            // --------
            devCfg.Combine1 = 0;
            // Combine1 is cleared first so that only the exit send count is composed into it.
            devCfg.Combine1 = DevSaBwSens3Cfg.ComposeExitOksSndCnt(
                devCfg.Combine1, cfg.ExitOksSndCnt);

            devCfg.Discard = 0;
            devCfg.Rsv = 0;

            return devCfg;
        }

        /// <summary>
        /// Reverses ConvertToDevSaBwSens3Cfg: flag bits become exactly 0 or 1, and each 100 ms unit
        /// is multiplied back, so 9 gives 900 ms; the largest byte, 255, gives 25500, which fits in
        /// UInt16.
        /// </summary>
        public static Sens3Config ConvertToSens3Cfg(
            DevSaBwSens3Cfg devCfg)
        {
            byte exitOksSndTms = 0;
            // DecomposeExitOksSndCnd writes the count into exitOksSndTms through ref; the 0
            // initialiser only satisfies definite assignment.
            DevSaBwSens3Cfg.DecomposeExitOksSndCnd(devCfg.Combine1,
                ref exitOksSndTms);

            return new Sens3Config
            {
                // ----------------
                WhlStill = Convert.ToByte(
                    DevSaBwSens3Flg.GetChkWhl(devCfg.Flg) ? 1 : 0),
                NotChkVbrt = Convert.ToByte(
                    DevSaBwSens3Flg.GetNotChkVbrt(devCfg.Flg) ? 1 : 0),
                CloseAct = DevSaBwSens3Flg.GetCloseAct(devCfg.Flg),
                AwayAct = DevSaBwSens3Flg.GetAwayAct(devCfg.Flg),
                DisarmNoSense = Convert.ToByte(
                    DevSaBwSens3Flg.GetDisarmNoSense(devCfg.Flg) ? 1 : 0),
                // ---------------
                VbrtSensLvl = devCfg.VbrtLvl,
                WhlMvSensLvl = devCfg.WhlLvl,
                // --------------
                CheckStopTmoSec = devCfg.ChkStopTmoSec,
                // --------------
                StartAvgRssi = devCfg.StartFlt.AvgRssi,
                StartAvgWndMs = Convert.ToUInt16(
                     devCfg.StartFlt.AvgWnd100Ms * 100),
                StartTailWndMs = Convert.ToUInt16(
                     devCfg.StartFlt.TailWnd100Ms * 100),

                StopAvgRssi = devCfg.StopFlt.AvgRssi,
                StopAvgWndMs = Convert.ToUInt16(
                    devCfg.StopFlt.AvgWnd100Ms * 100),
                StopTailWndMs = Convert.ToUInt16(
                    devCfg.StopFlt.TailWnd100Ms * 100),
                // -----------------
                ExitOksSndCnt = exitOksSndTms,
            };
        }

        /// <summary>
        /// Never modifies cfg; it returns a fresh config in which each checked field keeps the
        /// caller's value if the module accepts it and otherwise takes the module default.
        /// </summary>
        public static Sens3Config AdjustDevCtrlSens3Cfg(
            ISens3Module sens3Mod,
            Sens3Config cfg)
        {
            Sens3Config newCfg = new Sens3Config();

            // DevSaBwSens3Flg
            newCfg.WhlStill = 0x01; // 强制，不可关闭

            IEnumerable<byte> closeActCol = sens3Mod.GetSupportCloseAct()
                .Where((byte act) => { return act == cfg.CloseAct; })
                .Take(1);
            // An unsupported close action falls back to the module's DefaultCloseAct.
            newCfg.CloseAct = closeActCol.Any() ? cfg.CloseAct
                : sens3Mod.DefaultCloseAct;

            IEnumerable<byte> awayActCol = sens3Mod.GetSupportAwayAct()
                .Where((byte act) => { return act == cfg.AwayAct; })
                .Take(1);
            newCfg.AwayAct = awayActCol.Any() ? cfg.AwayAct
                : sens3Mod.DefaultAwayAct;

            // 遥控锁定不能开启静音；
            if (1 == cfg.AwayAct && cfg.DisarmNoSense > 0)
            {
                // The test reads the caller's AwayAct, so AwayAct becomes 0 whether the value 1
                // was kept or replaced by a default, while DisarmNoSense keeps the caller's value.
                newCfg.AwayAct = 0x00;
            }

            // DisarmNoSense is copied without a range check.
            newCfg.DisarmNoSense = cfg.DisarmNoSense;

            newCfg.VbrtSensLvl = sens3Mod.VbrtSensLvlItem.IsLegal(cfg.VbrtSensLvl)
                ? cfg.VbrtSensLvl : sens3Mod.VbrtSensLvlItem.Default;
            newCfg.WhlMvSensLvl = sens3Mod.WhlMvSensLvlItem.IsLegal(cfg.WhlMvSensLvl)
                ? cfg.WhlMvSensLvl : sens3Mod.WhlMvSensLvlItem.Default;
            newCfg.CheckStopTmoSec = sens3Mod.CheckStopTmoSecItem.IsLegal(cfg.CheckStopTmoSec)
                ? cfg.CheckStopTmoSec : sens3Mod.CheckStopTmoSecItem.Default;

            newCfg.StartAvgRssi = sens3Mod.RssiThItem.IsLegal(cfg.StartAvgRssi)
                ? cfg.StartAvgRssi : sens3Mod.RssiThItem.Default;
            newCfg.StartAvgWndMs = sens3Mod.StartAvgWndMsItem.IsLegal(cfg.StartAvgWndMs)
                ? cfg.StartAvgWndMs : sens3Mod.StartAvgWndMsItem.Default;
            newCfg.StartTailWndMs = sens3Mod.StartTailWndMsItem.IsLegal(cfg.StartTailWndMs)
                ? cfg.StartTailWndMs : sens3Mod.StartTailWndMsItem.Default;

            // StopAvgRssi is always derived from the adjusted start value, not taken from cfg, so
            // IsConfigLegal's hysteresis equality holds; Convert.ToSByte throws OverflowException
            // if the result is below -128.
            newCfg.StopAvgRssi = Convert.ToSByte(
                newCfg.StartAvgRssi - sens3Mod.StartStopHys);
            newCfg.StopAvgWndMs = sens3Mod.StopAvgWndMsItem.IsLegal(cfg.StopAvgWndMs)
                ? cfg.StopAvgWndMs : sens3Mod.StopAvgWndMsItem.Default;
            newCfg.StopTailWndMs = sens3Mod.StopTailWndMsItem.IsLegal(cfg.StopTailWndMs)
                ? cfg.StopTailWndMs : sens3Mod.StopTailWndMsItem.Default;

            newCfg.ExitOksSndCnt = sens3Mod.ExitOksSndTmsItem.IsLegal(cfg.ExitOksSndCnt)
                ? cfg.ExitOksSndCnt : sens3Mod.ExitOksSndTmsItem.Default;

            return newCfg;
        }

        // 控制器内有相关的处理，但可能与此处存在不同。此处用于在用户
        // 设置配置参数的表格时，实时显示相关转换值以让用户知道相关参数
        // 的实际通信，实际距离等
        // RSSI: -100 =< rssi <= -70
        // DisanceCm: 600(cm) ~ 300(cm)

        public static double CalcDistance(ISens3Module sens3Mod, sbyte rssi)
        {
            // Maps RSSI linearly between two end points: RssiThItem.Max gives
            // NearestRssiDistanceCm and RssiThItem.Min gives FastestRssiDistanceCm. For example,
            // with Min -100, Max -70, 300 cm and 600 cm, delta is 10 cm per unit and -80 gives 300
            // + 10 × 10 = 400 cm.
            Int32 maxDistance = sens3Mod.FastestRssiDistanceCm
                - sens3Mod.NearestRssiDistanceCm;

            Int32 maxRssi = sens3Mod.RssiThItem.Max
                - sens3Mod.RssiThItem.Min;

            double delta = Convert.ToDouble(maxDistance)
                / Convert.ToDouble(maxRssi);

            // Values outside the range are clamped to the end distances instead of being
            // extrapolated.
            if (rssi > sens3Mod.RssiThItem.Max)
            {
                return sens3Mod.NearestRssiDistanceCm;
            }

            if (rssi < sens3Mod.RssiThItem.Min)
            {
                return sens3Mod.FastestRssiDistanceCm;
            }

            Int32 rssiDelta = sens3Mod.RssiThItem.Max - rssi;

            return sens3Mod.NearestRssiDistanceCm + delta * rssiDelta;
        }

        /// <summary>
        /// Bitwise, reflected CRC-32 with polynomial 0xEDB88320, initial value 0xFFFFFFFF and a
        /// final inversion; an empty array gives 0, and a null array throws in foreach.
        /// </summary>
        public static uint CalcDevGIdSummary(byte[] data)
        {
            uint wInit = 0xFFFFFFFF;

            foreach (byte b in data)
            {
                wInit ^= (b);
                // Each byte is XORed into the low bits, then shifted out one bit at a time, and
                // the polynomial is applied whenever the bit shifted out is 1.
                for (int i = 0; i < 8; i++)
                {
                    if ((wInit & 0x00000001) > 0)
                    {
                        wInit = (wInit >> 1) ^ 0xEDB88320;
                    }
                    else
                    {
                        wInit = (wInit >> 1);
                    }
                }
            }
            return ~wInit;
        }
    }
}
