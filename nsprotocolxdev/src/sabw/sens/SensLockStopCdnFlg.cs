/*
 * A byte enum naming Vbrt 0, Whl 1 and AutoLock 7; values 2 to 6 are unnamed.
 */
namespace ns.protocol.xdev.sabw.sens
{
    public enum SensLockStopCdnFlg : byte
    {
        Vbrt=0,
        Whl=1,

        AutoLock=7
    }
}
