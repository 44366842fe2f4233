/*
 * Gives out sequence numbers from a counter shared by the whole process, starting at 1.
 */
namespace ns.lib.common;

public class IdHelper
{
    protected static int sequnce = 0;

    protected static object sequnceLock = new object();

    public static int GetSequnce()
    {
        lock (sequnceLock)
        {
            sequnce++;
            // After the int wraps around through the negative values, 0 is skipped, so 0 is never
            // returned.
            if (0 == sequnce)
            {
                sequnce++;
            }

            return sequnce;
        }
    }
}
