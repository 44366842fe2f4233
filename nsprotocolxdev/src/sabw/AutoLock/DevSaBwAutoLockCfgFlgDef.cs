/*
 * A byte enum naming three values: OksEn 0, DisarmEn 1 and NoBleCnt 2.
 */
namespace ns.protocol.xdev.sabw.AutoLock
{
    public enum DevSaBwAutoLockCfgFlgDef : byte
    {
        OksEn=0,
        DisarmEn=1,
        NoBleCnt =2
    }
}
