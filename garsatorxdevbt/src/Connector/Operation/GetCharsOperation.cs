/*
 * Fetches the characteristics of one GATT service as an asynchronous operation; Result holds the
 * list, or null until the call succeeds.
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
    public class GetCharsOperation : AsyncTaskOperation<IReadOnlyList<ICharacteristic>>
    {
        protected IService Service;

        public GetCharsOperation(IMyLog logger, IService service, 
            int seq, int tmoMs, EventHandler completeHandler) :
            base(logger, seq, tmoMs, completeHandler)
        {
            this.Service = service;
            result = null;
        }

        protected override async Task<bool> ExcuteFunc()
        {
            // No cancellation token is passed here, so the operation timeout and Dispose do not
            // interrupt this call.
            result = await Service.GetCharacteristicsAsync();

            return true;
        }
    }
}
