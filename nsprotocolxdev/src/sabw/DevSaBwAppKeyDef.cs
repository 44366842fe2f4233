/*
 * A byte enum of key codes 0 to 12, with End at 255, so 13 through 254 have no name.
 */
namespace ns.protocol.xdev.sabw
{
    public enum DevSaBwAppKeyDef : byte
    {
        Start=0,
        Lock = 1,
        Unlock = 2,
        OKS = 3,
        Voice = 4,
        Flash = 5,
        Rst=6,
        
        LrnUKLock=7,
        LrnUKUnlock=8,
        LrnUKVoice=9,
        LrnUKFlash=10,

        OpenSaddleLock=11,
        LrnOsk=12,

        End=255
    }   
}
