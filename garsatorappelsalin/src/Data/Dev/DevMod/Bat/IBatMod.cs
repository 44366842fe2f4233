/*
 * Exposes battery voltage and an estimated voltage in millivolts, each a nullable UInt32.
 */
using System;

namespace garsator.app.elsalin.Data.Dev.DevMod.Bat
{
    public interface IBatMod
    {
        UInt32? BatVoltageInMv { get; }
        UInt32? EQEstVoltageInMv { get; }
    }
}
