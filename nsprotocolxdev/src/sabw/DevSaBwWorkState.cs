/*
 * A byte enum of work states numbered 0 to 9, with End at 255 bounding the range.
 */
namespace ns.protocol.xdev.sabw
{
    public enum DevSaBwWorkState : byte
    {
        Start=0,
        Arm=1,
        Disarm=2,
        OKS=3,
        Call=4,
        Learn=5,
        UserRecNC=6,
        Bind=7,

        SensWaitOks=8,

        MKTof=9,

        End=255
    }
}
