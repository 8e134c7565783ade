/*
 * Compresses and decompresses a file from one path to another through DotZLib; Compressxml lets
 * errors propagate, while Decompressxml swallows every exception and gives the caller no sign of
 * failure.
 */
using System.Windows;
using DelSole.DotZLibCompressor;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class ZlibHelper
    {
        public void Compressxml(string orgfile, string tofile)
        { 
            //xml压缩
            DotZLib.Compress(orgfile,tofile);
        }
        public void Decompressxml(string orgfile, string tofile)
        {
            try
            {
                //xml解压缩
                DotZLib.Decompress(orgfile, tofile);
            }
            catch
            { 
            }
        }
    }
}
