/*
 * Reads one characteristic's value as an asynchronous operation; Result holds the bytes read, or
 * null until the read completes, and the operation timeout or Dispose can cancel the read through
 * the token.
 */
using System;
using System.Threading.Tasks;
using ns.lib.common;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector.Operation
{
    public class ReceiveOperation : AsyncTaskOperation<byte[]>
    {
        protected ICharacteristic Ch;

        public ReceiveOperation(IMyLog logger, ICharacteristic ch,
            int seq, int tmoMs, EventHandler completeHandler) :
            base(logger, seq, tmoMs, completeHandler)
        {
            Ch = ch;
            result = null;
        }

        protected override async Task<bool> ExcuteFunc()
        {
            result = await Ch.ReadAsync(TokenSrc.Token);
            return true;
        }
    }    
}
