namespace ns.tellania.cmn.service
{
    /// <summary>
    /// event concatenate service
    /// </summary>
    public enum SvcEvent
    {
        /// <summary>
        /// The values are fixed; any added event should take a new number.
        /// </summary>
        SvcCreate = 0, SvcDataChange = 1, SvcDelete = 2
    }
}
