/*
 * Stops any BLE scan on the shared Plugin.BLE adapter as an asynchronous operation. The call takes
 * no cancellation token, so timeout and Dispose do not interrupt it, and Result turns true once it
 * returns.
 */
using System;
using System.Threading.Tasks;
using ns.lib.common;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector.Operation
{
    public class StopScanOperation : AsyncTaskOperation<bool>
    {
        public StopScanOperation(IMyLog logger,
            int seq, int tmoMs, EventHandler completeHandler) :
            base(logger, seq, tmoMs, completeHandler)
        {
            result = false;
        }

        protected override async Task<bool> ExcuteFunc()
        {
            await Plugin.BLE.CrossBluetoothLE.Current.Adapter.StopScanningForDevicesAsync();

            result = true;

            return true;
        }
    } 
}
