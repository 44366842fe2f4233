/*
 * Mask and Unmask convert device-table bytes to and from their encoded form.
 */
namespace garsator.app.elsalin.IService
{
    /// <summary>
    /// 设备表的编码解码
    /// </summary>
    public interface IXDevTableEncrypt
    {
        byte[] Mask(byte[] plainArr);

        byte[] Unmask(byte[] enArr);
    }
}
