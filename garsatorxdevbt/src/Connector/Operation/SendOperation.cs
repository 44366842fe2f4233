/*
 * Writes a byte array to one characteristic as an asynchronous operation.
 */
using System;
using System.Threading.Tasks;
using ns.lib.common;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector.Operation
{
    public class SendOperation : AsyncTaskOperation<bool>
    {
        protected ICharacteristic Ch;
        protected byte[] Data;
        public SendOperation(IMyLog logger, ICharacteristic ch, byte[] data, 
            int seq, int tmoMs, EventHandler completeHandler) :
            base(logger, seq, tmoMs, completeHandler)
        {
            Ch = ch;
            Data = data;
            result = false;
        }

        protected override async Task<bool> ExcuteFunc()
        {
            // Result carries the value WriteAsync returns, while ExecuteSuccess is true whenever
            // the call finishes without throwing, so callers check Result for the write outcome.
            result = await Ch.WriteAsync(Data, TokenSrc.Token);
            return true;
        }
    }    
}
