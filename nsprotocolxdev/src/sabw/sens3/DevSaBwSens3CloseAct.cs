/*
 * A byte enum of three values: OksFire 0, OksMvFire 1, OksOSKFire 2.
 */
namespace ns.protocol.xdev.sabw.sens3
{
    public enum DevSaBwSens3CloseAct : byte
    { 
        OksFire=0,
        OksMvFire=1,
        OksOSKFire=2
    }
}
