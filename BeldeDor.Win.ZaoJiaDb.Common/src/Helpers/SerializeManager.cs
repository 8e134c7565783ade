/*
 * Turns an object graph into gzip-compressed bytes and back again. Serialize runs BinaryFormatter
 * into one memory stream, then gzips those bytes into a second one. DeSerialize reverses this: it
 * decompresses into a buffer stream and passes that stream to BinaryFormatter. Input to
 * DeSerialize must therefore be gzip data that wraps BinaryFormatter output, as Serialize
 * produces.
 */
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BeldeDor.Win.ZaoJiaDb.Common.Helpers
{
    public class SerializeManager
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static byte[] Serialize(object uTarget)
        {
            System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, uTarget);
            byte[] objByte = ms.ToArray();
            ms.Close();
            ms.Dispose();

            MemoryStream cms = new MemoryStream();
            // Passing true for leaveOpen keeps cms usable after the gzip stream is closed, so its
            // bytes can still be read.
            System.IO.Compression.GZipStream gzipstream = new System.IO.Compression.GZipStream(cms, System.IO.Compression.CompressionMode.Compress, true);
            gzipstream.Write(objByte, 0, objByte.Length);
            // Closing the gzip stream writes the final compressed block and footer; reading cms
            // before this would give incomplete data.
            gzipstream.Close();
            gzipstream.Dispose();
            byte[] retByte = cms.ToArray();
            cms.Close();
            cms.Dispose();
            return retByte;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static object DeSerialize(byte[] uTarget)
        {
            MemoryStream ms = new MemoryStream(uTarget);
            ms.Position = 0;
            System.IO.Compression.GZipStream streamReader = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress);
            byte[] bufferReader = new byte[4096];
            int size = 0;
            MemoryStream streamWriter = new MemoryStream();
            // Copies the decompressed data in 4096-byte chunks until Read returns 0 at the end of
            // the gzip data.
            while ((size = streamReader.Read(bufferReader, 0, bufferReader.Length)) != 0)
            {
                streamWriter.Write(bufferReader, 0, size);
            }

            System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // Writing left Position at the end, so the stream is rewound or Deserialize would find
            // no bytes.
            streamWriter.Position = 0;
            object result;
            try
            {
                result = bf.Deserialize(streamWriter);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs whether Deserialize succeeds or throws, so the decompressed buffer is
                // released either way.
                streamWriter.Close();
                streamWriter.Dispose();
            }

            ms.Close();
            ms.Dispose();
            streamReader.Close();
            streamReader.Dispose();
            return result;
        }
    }
}
