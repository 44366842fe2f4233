/*
 * GId request operations; Start and End bound BindDev (1) and RecordDev (2).
 */
namespace ns.tellania.xdevdata.req
{
    public enum RequestGIdsOperation : byte
    {
        Start,
        BindDev,
        RecordDev,
        End,
    }
}
