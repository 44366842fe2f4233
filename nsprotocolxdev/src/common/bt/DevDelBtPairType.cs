namespace ns.protocol.xdev.common.bt
{
    /// <summary>
    /// Which pairings a delete removes: all of them, or the app (phone) ones.
    /// </summary>
    public enum DevDelBtPairType : byte
    {
        Total = 0,
        PriTypeApp = 1
    }
}
