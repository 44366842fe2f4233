/*
 * Carries an AvatorData byte array for a GId as event data; the constructor stores the array
 * reference, not a copy.
 */
using System;

namespace garsator.app.elsalin.Data.Args
{
    public class AvatorEventArgs : EventArgs
    {
        public AvatorEventArgs(String gid, byte[] avatorData)
        {
            GId = gid;
            AvatorData = avatorData;
        }
        public String GId { get; set; }
        public byte[] AvatorData { get; set; }
    }
}
