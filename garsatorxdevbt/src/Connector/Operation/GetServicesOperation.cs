/*
 * Fetches the GATT services of one device as an asynchronous operation; Result holds the list, or
 * null until the call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ns.lib.common;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector.Operation
{
    public class GetServicesOperation : AsyncTaskOperation<IReadOnlyList<IService>>
    {
        protected IDevice Device;

        public GetServicesOperation(IMyLog logger, IDevice dev, 
            int seq, int tmoMs, EventHandler completeHandler) :
            base(logger, seq, tmoMs, completeHandler)
        {
            Device = dev;
            result = null;
        }

        protected override async Task<bool> ExcuteFunc()
        {
            // The token lets the operation timeout or Dispose cancel discovery, leaving Result
            // null.
            result = await Device.GetServicesAsync(TokenSrc.Token);

            return true;
        }
    }
}
