namespace ns.lib.common.encrypt
{
    /// <summary>
    /// Mask followed by an encryption with a key.
    /// </summary>
    public interface IGarsatorEncrypt : IGarsatorMask
    {
        byte[] Encrypt(string key, byte[] plainArr);

        byte[] Decrypt(string key, byte[] cipher);
    }
}
