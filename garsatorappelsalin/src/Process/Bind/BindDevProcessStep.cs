/*
 * Stages of binding a device, stored as a byte from NotStart (0) to Complete (9) in the order
 * listed.
 */
namespace garsator.app.elsalin.Process.Bind
{
    public enum BindDevProcessStep : byte
    {
        NotStart=0,
        Start=1,
        RetrievingDevice=2,
        Connecting=3,
        GettingServices=4,
        GettingChars=5,
        OpeningIndicate=6,
        Binding=7,
        Save=8,
        Complete=9,
    }
}
