/*
 * A byte enum of ten values from 0 to 9, in which CloseAct0-3 take 1-4 and AwayAct0-2 take 5-7
 * consecutively.
 */
using System.Runtime;

namespace ns.protocol.xdev.sabw.sens3
{
    public enum DevSaBwSens3FlgDef : byte
    {
        ChkWhl=0,
        CloseAct0=1,
        CloseAct1=2,
        CloseAct2=3,
        CloseAct3 =4,
        AwayAct0=5,
        AwayAct1 =6,
        AwayAct2 =7,
        NotChkVbrt=8,

        DisarmNoSense=9
    }
}
