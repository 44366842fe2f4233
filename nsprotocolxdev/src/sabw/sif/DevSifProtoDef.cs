/*
 * A byte enum in which Start (0) and End (2) bracket the single H_OverSpd value.
 */
namespace ns.protocol.xdev.sabw.sif
{
    public enum DevSifProtoDef : byte
    {
        Start=0,

        H_OverSpd=1,

        End=2
    }
}
