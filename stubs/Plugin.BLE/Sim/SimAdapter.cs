// Stand-in for Plugin.BLE's adapter: scans the simulated devices in range, connects and
// disconnects them, and raises the loss of a link.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;

namespace Plugin.BLE.Sim
{
    public class SimAdapter : IAdapter
    {
        public event EventHandler<DeviceEventArgs> DeviceDiscovered;
        public event EventHandler<DeviceEventArgs> DeviceDisconnected;
        public event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;

        public int ScanTimeout { get; set; } = 10000;
        public ScanMode ScanMode { get; set; }

        protected readonly object objLock = new object();
        protected List<SimDevice> devices = new List<SimDevice>();
        protected List<CancellationTokenSource> scans = new List<CancellationTokenSource>();

        public IList<SimDevice> Devices { get { lock (objLock) { return devices.ToList(); } } }

        public void AddDevice(SimDevice dev)
        {
            lock (objLock)
            {
                dev.Adapter = this;
                devices.Add(dev);
            }
        }

        // Reports each device in range that advertises one of serviceUuids (all when null), then
        // lasts ScanTimeout ms or until cancelled or stopped (a stop ends every running scan).
        public async Task StartScanningForDevicesAsync(Guid[] serviceUuids = null, Func<IDevice, bool> deviceFilter = null,
            bool allowDuplicatesKey = false, CancellationToken cancellationToken = default)
        {
            var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            lock (objLock)
            {
                scans.Add(cts);
            }
            foreach (var dev in Devices)
            {
                if (cts.IsCancellationRequested) break;
                if (!dev.InRange || dev.State == DeviceState.Connected) continue;
                if (serviceUuids != null && !serviceUuids.Any(u => dev.AdvertisedServices.Contains(u))) continue;
                if (deviceFilter != null && !deviceFilter(dev)) continue;
                DeviceDiscovered?.Invoke(this, new DeviceEventArgs { Device = dev });
            }
            try
            {
                await Task.Delay(ScanTimeout, cts.Token);
            }
            catch (OperationCanceledException)
            {
            }
            lock (objLock)
            {
                scans.Remove(cts);
            }
        }

        public Task StopScanningForDevicesAsync()
        {
            lock (objLock)
            {
                scans.ForEach(c => c.Cancel());
                scans.Clear();
            }
            return Task.CompletedTask;
        }

        public async Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default,
            CancellationToken cancellationToken = default)
        {
            var dev = device as SimDevice;
            if (dev == null || !dev.InRange)
            {
                throw new DeviceConnectionException(device == null ? Guid.Empty : device.Id, "device not reachable");
            }
            dev.State = DeviceState.Connecting;
            try
            {
                await Task.Delay(20, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                dev.State = DeviceState.Disconnected;
                throw;
            }
            dev.OnConnected();
        }

        public Task DisconnectDeviceAsync(IDevice device)
        {
            var dev = device as SimDevice;
            if (dev != null && dev.State != DeviceState.Disconnected)
            {
                dev.OnDisconnected();
                DeviceDisconnected?.Invoke(this, new DeviceEventArgs { Device = dev });
            }
            return Task.CompletedTask;
        }

        // The link of a connected device breaks (out of range, powered off).
        public void LoseLink(SimDevice dev)
        {
            if (dev.State == DeviceState.Disconnected) return;
            dev.OnDisconnected();
            DeviceConnectionLost?.Invoke(this, new DeviceErrorEventArgs { Device = dev, ErrorMessage = "link lost" });
        }
    }
}
