/*
 * Contract for BLE pairing: three events report set, query and delete results, a fourth pushes
 * summary updates, and BlePairSummary exposes the summary.
 */
using System;
using garsator.app.elsalin.Data.Dev.Args;

namespace garsator.app.elsalin.Data.Dev.Bt
{
    /// <summary>
    /// 蓝牙设备控制模块
    /// </summary>
    public interface IDevBleCtrlMod
    {
        event EventHandler<SetBtPairRsltArgs> SetBlePairRsltEvent;
        event EventHandler<GetBtPairedSummaryRsltArgs> GetBlePairedTotalRsltEvent;
        event EventHandler<DelBtPairRsltArgs> DelBlePairRsltEvent;
        event EventHandler<DevBtPairSummaryArgrs> BlePairSummaryUpdateEvent;

        BtPairSummary BlePairSummary { get; }
    }
}
