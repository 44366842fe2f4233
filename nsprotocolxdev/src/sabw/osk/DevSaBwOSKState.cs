/*
 * A byte enum in which Unknown (0) is the default value, followed by Off (1) and On (2).
 */
namespace ns.protocol.xdev.sabw.osk
{
    public enum DevSaBwOSKState : byte
    {
        Unknown=0,
        Off=1,
        On=2
    }
}
