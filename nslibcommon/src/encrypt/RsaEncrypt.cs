using System.Security.Cryptography;

namespace ns.lib.common.encrypt
{
    /// <summary>
    /// RSA (PKCS#1 v1.5) with a key given as an RSA XML key string.
    /// </summary>
    public static class RsaEncrypt
    {
        public static byte[] Encrypt(string key, byte[] data)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(key);
                return rsa.Encrypt(data, RSAEncryptionPadding.Pkcs1);
            }
        }

        public static byte[] Decrypt(string key, byte[] data)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(key);
                return rsa.Decrypt(data, RSAEncryptionPadding.Pkcs1);
            }
        }
    }
}
