/*
 * A byte enum: User is 0, the Ctrl and Admin categories take 1 to 5, Unkown is 6, and End is 7.
 */
namespace ns.protocol.xdev.rctl
{
    public enum DevRCtlHL3CKeyCat : byte
    {
        User = 0,
        CtrlLrnSglUK=1,
        CtrlLrnFVUL_UK=2,
        CtrlSelfCheck=3,

        AdminOpenLrnUK = 4,
        AdminOpenSelfCheck=5,

        Unkown=6,

        End=7
    }
}
