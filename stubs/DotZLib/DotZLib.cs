// Stand-in for the DotZLib compressor (outside code that can't be had): the two calls of BeldeDor.WPF.ZaoJia.Common's ZlibHelper,
// written from that caller. A file is compressed to, or restored from, the zlib (deflate) format by SharpZipLib.
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace DelSole.DotZLibCompressor
{
    public static class DotZLib
    {
        /// <summary>Writes the zlib-compressed content of the file orgfile to the file tofile.</summary>
        public static void Compress(string orgfile, string tofile)
        {
            using (FileStream input = File.OpenRead(orgfile))
            using (var output = new DeflaterOutputStream(File.Create(tofile)))
                input.CopyTo(output);
        }

        /// <summary>Writes the restored content of the zlib-compressed file orgfile to the file tofile.</summary>
        public static void Decompress(string orgfile, string tofile)
        {
            using (var input = new InflaterInputStream(File.OpenRead(orgfile)))
            using (FileStream output = File.Create(tofile))
                input.CopyTo(output);
        }
    }
}
