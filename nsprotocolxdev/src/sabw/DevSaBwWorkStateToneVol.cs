/*
 * Ten one-byte volume settings packed into ten bytes. Sequential layout ties each field's byte
 * position to its declaration order, so reordering the fields changes what each byte means.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwWorkStateToneVol
    {
        public byte EnterArmVol;
        public byte PreAlmVol;
        public byte CntAlmVol;
        public byte EnterDisarmVol;
        public byte EnterOksVol;
        public byte SensExitOksVol;
        public byte CallVol;
        public byte EnterMkTofVol;
        public byte OSKOffVol;
        public byte OSKActVol;
    }
}
