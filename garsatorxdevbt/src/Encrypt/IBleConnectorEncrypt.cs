namespace garsator.xdev.bt.Encrypt
{
    // unmasks advertisement data; masks a 16-byte uuid into 16 bytes, the same every time
    public interface IBleConnectorEncrypt
    {
        byte[] Unmask(byte[] masked);
        byte[] MaskUuid(byte[] uuid);
    }
}
