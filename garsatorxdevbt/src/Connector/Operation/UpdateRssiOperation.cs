/*
 * Asks one device to refresh its RSSI as an asynchronous operation; Result holds the boolean
 * UpdateRssiAsync returns, while ExecuteSuccess only says the call finished without throwing.
 */
using System;
using System.Threading.Tasks;
using ns.lib.common;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector.Operation
{
    public class UpdateRssiOperation : AsyncTaskOperation<bool>
    {
        protected IDevice Device;

        public UpdateRssiOperation(IMyLog logger, IDevice dev, 
            int seq, int tmoMs, EventHandler completeHandler) :
            base(logger, seq, tmoMs, completeHandler)
        {
            Device = dev;
            result = false;
        }

        protected override async Task<bool> ExcuteFunc()
        {
            result = await Device.UpdateRssiAsync();

            return true;
        }
    }
}
