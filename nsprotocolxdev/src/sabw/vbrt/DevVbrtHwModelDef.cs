/*
 * A byte enum naming models 1 and 2; its default value, 0, has no name.
 */
namespace ns.protocol.xdev.sabw.vbrt
{
    public enum DevVbrtHwModelDef : byte
    {
        SW420=1,
        QMA7981=2,
    }
}
