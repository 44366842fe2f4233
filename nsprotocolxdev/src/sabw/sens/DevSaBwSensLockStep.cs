/*
 * A byte enum of steps: Init 0, Chk 1, Stop 2, Complete 3.
 */
using System.Runtime;

namespace ns.protocol.xdev.sabw.sens
{
    public enum DevSaBwSensLockStep : byte
    {
        Init=0,
        Chk=1,
        Stop=2,
        Complete=3
    }
}
