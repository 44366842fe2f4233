// Stand-in for Plugin.BLE's DeviceConnectionException: thrown when a connect fails.
using System;

namespace Plugin.BLE.Abstractions.Exceptions
{
    public class DeviceConnectionException : Exception
    {
        public Guid DeviceId { get; }

        public DeviceConnectionException(Guid deviceId, string message) : base(message)
        {
            DeviceId = deviceId;
        }
    }
}
