using System;
using System.Security.Cryptography;
using System.Text;

namespace ns.lib.common.encrypt
{
    /// <summary>
    /// MD5 digest of a UTF-8 string.
    /// </summary>
    public static class Md5Encrypt
    {
        /// <summary>
        /// Base64 of the MD5 digest.
        /// </summary>
        public static string Md5Encrypt64(string s)
        {
            using (MD5 md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(s)));
            }
        }
    }
}
