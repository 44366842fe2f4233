// Stand-in for a GATT service of a simulated device (Plugin.BLE's IService).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Sim
{
    public class SimService : IService
    {
        public Guid Id { get; }
        protected IReadOnlyList<ICharacteristic> chars;

        public SimService(Guid id, IReadOnlyList<ICharacteristic> chars)
        {
            Id = id;
            this.chars = chars;
        }

        public Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync()
        {
            return Task.FromResult(chars);
        }
    }
}
