/*
 * A byte enum of four key types numbered 0 to 3, bounded by End at 4.
 */
namespace ns.protocol.xdev.rctl
{
    public enum DevRCtlHL3CKeyType : byte
    {
        Lock = 0,
        Unlock = 1,
        Voice = 2,
        Flash = 3,

        End=4
    }
}
