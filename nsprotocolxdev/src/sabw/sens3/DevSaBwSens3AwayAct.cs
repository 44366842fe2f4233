/*
 * A byte enum with two values: Arm (0), which is the default, and Disarm (1).
 */
namespace ns.protocol.xdev.sabw.sens3
{
    public enum DevSaBwSens3AwayAct : byte
    {
        Arm=0,
        Disarm=1,
    }
}
