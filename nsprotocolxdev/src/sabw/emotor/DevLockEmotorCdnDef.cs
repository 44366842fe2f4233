/*
 * A byte enum in which Start (0) and End (3) bracket conditions 1 and 2.
 */
using System.Runtime;

namespace ns.protocol.xdev.sabw.emotor
{
    public enum DevLockEmotorCdnDef : byte
    {
        Start=0,
        Forbiden = 1,
        VbrtAlmOrWhlMove = 2,
        End=3
    }
}
