using System.Threading;

namespace ns.protocol.xdev
{
    /// <summary>
    /// Each read of Seq gives the next sequence byte; it wraps after 255.
    /// </summary>
    public static class DevU8SeqUtil
    {
        private static int seq;

        public static byte Seq { get { return (byte)Interlocked.Increment(ref seq); } }
    }
}
