/*
 * A byte enum in which Start (0) and End (2) bracket DecodeFromEmotorLock (1).
 */
namespace ns.protocol.xdev.sabw.wave
{
    public enum DevSaBwXRawWaveType : byte
    {
        Start=0,
        DecodeFromEmotorLock=1,
        End=2
    }
}
