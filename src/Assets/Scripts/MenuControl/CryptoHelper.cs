/*
 * Hashes text into its MD5 digest, written as lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.MenuControl
{
    public static class CryptoHelper
    {
        public static string Md5Crypt(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    // Each byte becomes two hex digits, so the 16-byte digest gives a 32-character
                    // string.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
