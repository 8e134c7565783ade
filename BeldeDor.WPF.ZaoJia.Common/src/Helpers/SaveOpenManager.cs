/*
 * Stores objects as BinaryFormatter output compressed with GZip, in a file or a byte array, and
 * loads them back. Loading a file first tries plain GZip. On any failure it retries the file as
 * Rijndael-encrypted GZip data, decrypted with fixed key material. isValidFileContent compares two
 * files byte by byte.
 */
using System.IO;
using System;
using System.Linq;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class SaveOpenManager
    {
        /// <summary>
        /// 保存类内容。（二进制序列及压缩）
        /// </summary>
        /// <param name="uFilename"></param>
        /// <param name="uTarget"></param>
        public static void SaveObjZipNoEncrypt(string uFilename, object uTarget)
        {
            // File.Create overwrites an existing file. The GZip stream is disposed before the file
            // stream, so the compressed tail is written before the file closes.
            using (FileStream fs = File.Create(uFilename))
            {
                using (GZipStream gs = new GZipStream(fs, CompressionMode.Compress))
                {
                    BinaryFormatter bFormat = new BinaryFormatter();
                    bFormat.Serialize(gs, uTarget);
                }
            }
        }
        /// <summary>
        /// 载入类内容。（二进制序列及压缩）
        /// </summary>
        /// <param name="uFilename"></param>
        /// <returns></returns>
        public static object LoadObjZipNoEncrypt(string uFilename)
        {
            try
            {
                object obj;
                using (FileStream fs = File.OpenRead(uFilename))
                {
                    fs.Position = 0;
                    using (GZipStream gs = new GZipStream(fs, CompressionMode.Decompress))
                    {
                        BinaryFormatter bFormat = new BinaryFormatter();
                        obj = bFormat.Deserialize(gs);
                    }
                }
                return obj;
            }
            catch (Exception)
            {
                // Any exception, including a format or deserialization error, sends the file to
                // the encrypted loader; if that also fails, its exception reaches the caller.
                return LoadObjZipEncrypted(uFilename);
                
            }
            
        }

        private static object LoadObjZipEncrypted(string b)
        {
            // The key and the IV are each the 16-byte MD5 hash of a fixed string. This gives a
            // 128-bit key and an IV that matches the 128-bit block size.
            Rijndael dormel = Rijndael.Create();
            var md5 = MD5.Create();
            byte[] key = md5.ComputeHash(Encoding.ASCII.GetBytes("弌厈Organi1221zi宀厃厄Mas125terd偀皠0abcd0abcd1!"));
            byte[] iv = md5.ComputeHash(Encoding.ASCII.GetBytes("把caoju326xiao22bi0abcd0abcd"));
            FileStream fstr = File.OpenRead(b);
            CryptoStream cstr = new CryptoStream(fstr, dormel.CreateDecryptor(key, iv), CryptoStreamMode.Read);
            MemoryStream mstr = new MemoryStream();
            // The whole decrypted file is buffered in memory and then rewound, so GZip reads it
            // from the start.
            cstr.CopyTo(mstr);
            mstr.Position = 0;
            GZipStream gs = new GZipStream(mstr, CompressionMode.Decompress);
            byte[] buf = new byte[4096];
            int n = 0;
            MemoryStream destream = new MemoryStream();
            // Decompresses in 4096-byte chunks into a second memory stream, which is rewound
            // before deserializing.
            while ((n = gs.Read(buf, 0, buf.Length)) != 0)
            {
                destream.Write(buf, 0, n);
            }
            var _bf = new BinaryFormatter();
            destream.Position = 0;
            object o;
            try
            {
                o = _bf.Deserialize(destream);
            }
            catch
            {
                throw;
            }
            finally
            {
                destream.Close();
                destream.Dispose();
            }
            cstr.Close(); cstr.Dispose();
            mstr.Close(); mstr.Dispose();
            fstr.Close(); fstr.Dispose();
            gs.Close(); gs.Dispose();
            return o;
        }
        /// <summary>
        /// Whether the saved file holds exactly the content of the file it was saved from.
        /// </summary>
        public static bool isValidFileContent(string savedFile, string sourceFile)
        {
            // Returns false when either file is missing. Otherwise both files are read fully into
            // memory and compared byte for byte, so files of different length never match.
            return File.Exists(savedFile) && File.Exists(sourceFile)
                && File.ReadAllBytes(savedFile).SequenceEqual(File.ReadAllBytes(sourceFile));
        }
        /// <summary>
        /// 保存类内容。（二进制序列及压缩）
        /// </summary>
        /// <param name="uTarget"></param>
        /// <returns></returns>
        public static byte[] SaveObj2byteZip(object uTarget)
        {
            byte[] bs = null;
            using (MemoryStream mm = new MemoryStream())
            {
                using (GZipStream gs = new GZipStream(mm, CompressionMode.Compress))
                {
                    BinaryFormatter bFormat = new BinaryFormatter();
                    bFormat.Serialize(gs, uTarget);
                }
                // ToArray runs after the GZip stream is disposed, so the array holds the complete
                // compressed data; MemoryStream.ToArray still works on a closed stream.
                bs = mm.ToArray();
            }

            return bs;
        }
        /// <summary>
        /// 载入类内容。（二进制序列及压缩）
        /// </summary>
        /// <param name="uTarget"></param>
        /// <returns></returns>
        public static object Loadbyte2ObjZip(byte[] uTarget)
        {
            // Reverses SaveObj2byteZip: decompresses the array and deserializes one object from
            // it.
            object obj = null;
            using (MemoryStream mm = new MemoryStream(uTarget))
            {
                using (GZipStream gs = new GZipStream(mm, CompressionMode.Decompress))
                {
                    BinaryFormatter bFormat = new BinaryFormatter();
                    obj = bFormat.Deserialize(gs);
                }
            }
            return obj;

        }
    }
}
