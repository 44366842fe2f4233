namespace ns.lib.common.encrypt
{
    /// <summary>
    /// Reversible byte mask.
    /// </summary>
    public interface IGarsatorMask
    {
        byte[] Mask(byte[] orgArr);

        byte[] Unmask(byte[] maskArr);
    }
}
