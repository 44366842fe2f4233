namespace garsator.xdev.bt.Beacon.Range
{
    // beacon ranging by rssi
    public interface IXBeaconRange
    {
        bool IsInner(XRssiPool pool);
        bool IsOuter(XRssiPool pool);
    }
}
