namespace garsator.xdev.bt.Connector
{
    // comm step in which a rssi sample was got
    public enum XRssiItemGotStep : byte
    {
        Scan = 1,       // advertisement found by a scan
        Connect = 2,    // right after connecting
        Work = 3,       // periodic update while connected
    }
}
