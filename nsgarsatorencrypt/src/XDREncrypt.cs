/*
 * Wraps an injected mask around RsaEncrypt. Encrypt masks the data before RSA encryption, and
 * Decrypt undoes the RSA step first and then unmasks it.
 */
using ns.lib.common.encrypt;

namespace ns.garsator.encrypt
{
    public class XDREncrypt : IGarsatorEncrypt
    {
        private IGarsatorMask MaskSvc;
        public XDREncrypt(IGarsatorMask mask)
        {
            MaskSvc = mask;
        }
        public byte[] Encrypt(string key, byte[] plainArr)
        {
            byte[] plainMask = MaskSvc.Mask(plainArr);
            return RsaEncrypt.Encrypt(key, plainMask);
        }

        public byte[] Decrypt(string key, byte[] cipher)
        {
            // The order is the reverse of Encrypt, so unmasking only works after RSA decryption.
            byte[] plainMask = RsaEncrypt.Decrypt(key,cipher);
            return MaskSvc.Unmask(plainMask);
        }
        /// <summary>
        /// These pass the data straight to the mask without any RSA step.
        /// </summary>
        public byte[] Mask(byte[] orgArr)
        {
            return MaskSvc.Mask(orgArr);
        }

        public byte[] Unmask(byte[] maskArr)
        {
            return MaskSvc.Unmask(maskArr);
        }
    }
}
