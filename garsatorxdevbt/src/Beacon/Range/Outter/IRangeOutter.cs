namespace garsator.xdev.bt.Beacon.Range.Outter
{
    // device is outter of range at tms
    public interface IRangeOutter
    {
        bool IsOutter(XRssiPool pool, long tms);
    }
}
