// A simulated device (stand-in for the alarm device's radio side, Plugin.BLE's IDevice): advertises
// as its SimDeviceLogic says, offers service FFA0 with FFA1 (write) and FFA2 (notify), and sends
// its replies as 20-byte notifications in order.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Extensions;

namespace Plugin.BLE.Sim
{
    public class SimDevice : IDevice
    {
        public const int NotifyPackSize = 20;

        /// <summary>
        /// Each new SimDevice gets a fresh random Id, unlike Plugin.BLE, where the platform gives
        /// the Id and it stays the same across scans.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get { return Logic.Name; } }
        public int Rssi { get; set; }
        public DeviceState State { get; internal set; }
        public bool InRange { get; set; }
        public IList<AdvertisementRecord> AdvertisementRecords { get { return Logic.BuildAdverts(); } }
        public IList<Guid> AdvertisedServices { get; } = new List<Guid> { 0xFFA0.UuidFromPartial() };

        public SimDeviceLogic Logic { get; }
        internal SimAdapter Adapter { get; set; }

        protected SimCharacteristic writeCh;
        protected SimCharacteristic notifyCh;
        protected IReadOnlyList<IService> services;
        protected Task notifyChain = Task.CompletedTask;
        protected readonly object objLock = new object();

        public SimDevice(SimDeviceInfo info)
        {
            Logic = new SimDeviceLogic(info);
            Rssi = info.Rssi;
            InRange = info.InRange;
            State = DeviceState.Disconnected;
            writeCh = new SimCharacteristic(this, 0xFFA1.UuidFromPartial(), true);
            notifyCh = new SimCharacteristic(this, 0xFFA2.UuidFromPartial(), false);
            services = new List<IService>
            {
                new SimService(0xFFA0.UuidFromPartial(), new List<ICharacteristic> { writeCh, notifyCh })
            };
        }

        public Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default)
        {
            if (State != DeviceState.Connected) throw new InvalidOperationException("device not connected");
            return Task.FromResult(services);
        }

        /// <summary>
        /// This stub never changes Rssi and only reports whether the device is connected, unlike
        /// Plugin.BLE, which reads the signal strength and stores it in Rssi.
        /// </summary>
        public Task<bool> UpdateRssiAsync()
        {
            return Task.FromResult(State == DeviceState.Connected);
        }

        // Breaks the link from the device's side.
        public void DropLink()
        {
            Adapter?.LoseLink(this);
        }

        internal void OnConnected()
        {
            Logic.OnConnected();
            State = DeviceState.Connected;
        }

        internal void OnDisconnected()
        {
            State = DeviceState.Disconnected;
            writeCh.Reset();
            notifyCh.Reset();
        }

        internal void OnWrite(byte[] data)
        {
            lock (objLock)
            {
                foreach (var reply in Logic.OnWrite(data))
                {
                    for (int i = 0; i < reply.Length; i += NotifyPackSize)
                    {
                        var part = new byte[Math.Min(NotifyPackSize, reply.Length - i)];
                        Array.Copy(reply, i, part, 0, part.Length);
                        notifyChain = notifyChain.ContinueWith(t => notifyCh.Notify(part));
                    }
                }
            }
        }
    }
}
