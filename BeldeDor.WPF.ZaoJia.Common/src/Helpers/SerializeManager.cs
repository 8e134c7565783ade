/*
 * Converts objects to GZip-compressed BinaryFormatter bytes and back. The layout is GZip around
 * BinaryFormatter output, the same as SaveOpenManager's byte-array methods, so each pair can read
 * bytes made by the other.
 */
using System.IO.Compression;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class SerializeManager
    {
        public static byte[] Serialize(object uTarget)
        {
            System.Runtime.Serialization.IFormatter bFormat = new BinaryFormatter();
            MemoryStream memStream = new MemoryStream();
            // Serializes into an uncompressed buffer first, then compresses that whole buffer in a
            // single write.
            bFormat.Serialize(memStream, uTarget);
            byte[] bs = memStream.ToArray();
            memStream.Close();
            memStream.Dispose();

            MemoryStream destream = new MemoryStream();
            // leaveOpen is true, so destream stays usable after the GZip stream closes; closing it
            // first flushes the compressed data that ToArray then reads.
            GZipStream gs = new GZipStream(destream, CompressionMode.Compress, true);
            gs.Write(bs, 0, bs.Length);
            gs.Close();
            gs.Dispose();

            byte[] bs2 = destream.ToArray();

            destream.Close();
            destream.Dispose();

            return bs2;
        }

        public static object DeSerialize(byte[] uTarget)
        {
            MemoryStream memStream = new MemoryStream(uTarget);
            memStream.Position = 0;
            GZipStream gs = new GZipStream(memStream, CompressionMode.Decompress);
            byte[] buf = new byte[4096];
            int n = 0;
            MemoryStream destream = new MemoryStream();
            // Decompresses in 4096-byte chunks into memory, then rewinds to position 0 so
            // deserialization starts at the first byte.
            while ((n = gs.Read(buf, 0, buf.Length)) != 0)
            {
                destream.Write(buf, 0, n);
            }
            BinaryFormatter bFormat = new BinaryFormatter();
            destream.Position = 0;
            object uObj;
            try
            {
                uObj = bFormat.Deserialize(destream);
            }
            catch
            {
                throw;
            }
            finally
            {
                destream.Close(); destream.Dispose();
            }
            memStream.Close(); memStream.Dispose();
            gs.Close(); gs.Dispose();
            return uObj;
        }
    }
}
