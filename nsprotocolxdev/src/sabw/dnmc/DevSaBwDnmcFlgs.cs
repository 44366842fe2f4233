/*
 * A byte enum of eight named flags, Chrg through Alarming, numbered 0 to 7.
 */
using System.Runtime;

namespace ns.protocol.xdev.sabw.dnmc
{    
    public enum DevSaBwDnmcFlgs :byte
    {
        Chrg=0,
        ChrgFull=1,
        HighSpd=2,
        EmotorLock=3,
        EdrOn=4,
        EdrConnect=5,
        BleConnect=6,
        Alarming=7
    }
}
