namespace ns.lib.common.encrypt
{
    /// <summary>
    /// Mask with a key table of numOfRow rows.
    /// </summary>
    public interface ITableMask
    {
        byte[] Mask(byte[] keyTable, int numOfRow, byte[] plainArr);

        byte[] Unmask(byte[] keyTable, int numOfRow, byte[] enArr);
    }
}
