/*
 * Subscribes to value-change notifications of one characteristic as an asynchronous operation;
 * Result becomes true only if StartUpdatesAsync returns without throwing.
 */
using System;
using System.Threading.Tasks;
using ns.lib.common;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector.Operation
{
    public class SubCharUpdateOperation : AsyncTaskOperation<bool>
    {
        protected ICharacteristic ch;
        /// <summary>
        /// Exposed so a completion handler, which receives the operation as sender, can tell which
        /// characteristic was subscribed.
        /// </summary>
        public ICharacteristic Ch { get { return ch; } }
        public SubCharUpdateOperation(IMyLog logger, ICharacteristic ch,
            int seq, int tmoMs, EventHandler completeHandler) :
            base(logger, seq, tmoMs, completeHandler)
        {
            this.ch = ch;
            result = false;
        }

        protected override async Task<bool> ExcuteFunc()
        {
            await ch.StartUpdatesAsync();
            result = true;
            return true;
        }
    }
}
