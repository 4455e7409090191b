/*
 * Hashes text to MD5 hex and turns text into Base64 AES codes and back. EEncrypt and Decrypt both
 * take their cipher from CreateAes, whose key comes from the KEY text, so a code decrypts only
 * under the same KEY.
 */
namespace K3QGPTool
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public class Encrypt
    {
        private const string KEY = "YOUR_ACTIVATION_KEY";

        /// <summary>
        /// The 32 hex digits of the MD5 of the text.
        /// </summary>
        public static string MD5Encrypt(string strText)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(strText));
                // ToString gives upper-case hex pairs joined by dashes, as A1-B2-…, for the 16
                // hash bytes; dropping the 15 dashes leaves 32 digits.
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        public static string EEncrypt(string strText)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform transform = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(strText);
                return Convert.ToBase64String(transform.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// The text that EEncrypt made this code from, or "" when it is no such code.
        /// </summary>
        public static string Decrypt(string strText)
        {
            try
            {
                using (Aes aes = CreateAes())
                using (ICryptoTransform transform = aes.CreateDecryptor())
                {
                    // Null, or text that is not Base64, throws here, and the catch turns it into
                    // "".
                    byte[] code = Convert.FromBase64String(strText);
                    return Encoding.UTF8.GetString(transform.TransformFinalBlock(code, 0, code.Length));
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (MD5 md5 = MD5.Create())
            {
                // MD5 gives 16 bytes, so the cipher is AES-128, in Aes's default CBC mode with
                // PKCS7 padding.
                aes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(KEY));
            }
            aes.IV = aes.Key;
            return aes;
        }
    }
}
