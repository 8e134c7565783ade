/*
 * MDString and MDFile hash through MD5Array and format through Hex, and Md5String only forwards to
 * MDString, so both string methods return the same text.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Common.Encrypt
{
    /// <summary>
    /// MD5 hashes: of bytes, of a string's UTF-8 bytes and of a file, as lower-case hex text.
    /// </summary>
    public static class Md5
    {
        public static byte[] MD5Array(byte[] bytes)
        {
            using (MD5 md5 = MD5.Create())
                return md5.ComputeHash(bytes);
        }

        public static string MDString(string input)
        {
            return Hex(MD5Array(Encoding.UTF8.GetBytes(input)));
        }

        public static string Md5String(string input)
        {
            return MDString(input);
        }

        public static string MDFile(string path)
        {
            return Hex(MD5Array(File.ReadAllBytes(path)));
        }

        private static string Hex(byte[] hash)
        {
            StringBuilder text = new StringBuilder();
            // Each byte becomes two digits with its leading zero kept, e.g. 10 gives "0a", so a
            // 16-byte digest always gives 32 characters.
            foreach (byte b in hash)
                text.Append(b.ToString("x2"));
            return text.ToString();
        }
    }
}
