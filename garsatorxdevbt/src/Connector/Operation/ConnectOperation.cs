/*
 * Connects to one BLE device through the shared Plugin.BLE adapter as an asynchronous operation.
 */
using System;
using System.Threading.Tasks;
using ns.lib.common;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector.Operation
{
    public class ConnectOperation : AsyncTaskOperation<bool>
    {
        protected IDevice Device;
        private ConnectParameters ConnParam = 
            new ConnectParameters(false, true);

        public ConnectOperation(IMyLog logger, IDevice dev, 
            int seq, int tmoMs, EventHandler completeHandler) :
            base(logger, seq, tmoMs, completeHandler)
        {
            Device = dev;
            result = false;
        }

        protected override async Task<bool> ExcuteFunc()
        {
            await Plugin.BLE.CrossBluetoothLE.Current.Adapter.ConnectToDeviceAsync(
                Device, ConnParam, TokenSrc.Token);
            // Reached only if ConnectToDeviceAsync returned without throwing, so Result stays
            // false on failure, timeout or disposal.
            result = true;
            return true;
        }
    }
}
