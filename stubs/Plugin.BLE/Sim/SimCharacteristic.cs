// Stand-in for a GATT characteristic of a simulated device (Plugin.BLE's ICharacteristic):
// writes go to the device, the device's notifications come out through ValueUpdated.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Sim
{
    public class SimCharacteristic : ICharacteristic
    {
        public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        public Guid Id { get; }
        public byte[] Value { get; protected set; } = new byte[0];
        public bool Notifying { get; protected set; }

        protected SimDevice device;
        protected bool writable;

        public SimCharacteristic(SimDevice device, Guid id, bool writable)
        {
            this.device = device;
            Id = id;
            this.writable = writable;
        }

        public Task<byte[]> ReadAsync(CancellationToken cancellationToken = default)
        {
            CheckConnected();
            return Task.FromResult(Value);
        }

        public Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default)
        {
            CheckConnected();
            if (!writable) return Task.FromResult(false);
            device.OnWrite(data);
            return Task.FromResult(true);
        }

        public Task StartUpdatesAsync()
        {
            CheckConnected();
            Notifying = true;
            return Task.CompletedTask;
        }

        // Called by the device for each notification it sends.
        public void Notify(byte[] data)
        {
            if (!Notifying || device.State != DeviceState.Connected) return;
            Value = data;
            ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));
        }

        internal void Reset()
        {
            Notifying = false;
        }

        protected void CheckConnected()
        {
            if (device.State != DeviceState.Connected)
            {
                throw new InvalidOperationException("device not connected");
            }
        }
    }
}
