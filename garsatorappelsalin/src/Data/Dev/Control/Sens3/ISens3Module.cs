/*
 * Contract for the Sens3 control module. It exposes the current Sens3Config with an update event
 * and builds a BLE GAP name from a device GId. It also publishes the values each Sens3 setting may
 * take.
 */
using ns.tellania.xdevdata.dev.control;
using System;
using System.Collections.Generic;
using garsator.app.elsalin.Data.Dev.Args;

namespace garsator.app.elsalin.Data.Dev.Control.Sens3
{
    ///<summary>
    ///手机传感3控制模块
    ///</summary>
    public interface ISens3Module
    {
        event EventHandler<DevCtrlSens3CfgArgs> DevCtrlSens3CfgUpdateEvent;

        Sens3Config Sens3Cfg { get; }

        string GenerateBleGapName(string devGId);

        /// <summary>
        /// Close actions come as a list with a separate default, DefaultCloseAct; away actions
        /// follow the same pattern.
        /// </summary>
        IList<byte> GetSupportCloseAct();
        byte DefaultCloseAct { get; }

        /// <summary>
        /// Each VaRangeAlm_T item covers one setting, typed byte, ushort or sbyte to match that
        /// setting.
        /// </summary>
        VaRangeAlm_T<byte> VbrtSensLvlItem { get; }
        VaRangeAlm_T<byte> WhlMvSensLvlItem { get; }
        VaRangeAlm_T<byte> CheckStopTmoSecItem { get; }
        byte StartStopHys { get; }
        VaRangeAlm_T<ushort> StartAvgWndMsItem { get; }
        VaRangeAlm_T<ushort> StartTailWndMsItem { get; }
        VaRangeAlm_T<ushort> StopAvgWndMsItem { get; }
        VaRangeAlm_T<ushort> StopTailWndMsItem { get; }
        ushort NearestRssiDistanceCm { get; }
        ushort FastestRssiDistanceCm { get; }
        VaRangeAlm_T<sbyte> RssiThItem { get; }
        IList<byte> GetSupportAwayAct();
        byte DefaultAwayAct { get; }
        VaRangeAlm_T<byte> ExitOksSndTmsItem { get; }
    }
}
