using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace BeldeDor.Interface
{
    /// <summary>
    /// The zip jobs that the launcher runs for the program (modes "0" and "1"), read from the text of a job file.
    /// The program's Helper32 writes the fields comma-joined: "zip file,files" to zip, and
    /// "zip file,files,comment,target folder,True|False" to unzip, where files is a ';'-separated list of files
    /// to pack, or the name or wildcard of the files to unpack ("" for all). The work is done by SharpZipLib;
    /// a failure throws, and the launcher writes the message to the job file's log.
    /// </summary>
    public static class XceedZipInter
    {
        /// <summary>
        /// Unpacks the zip file into the target folder, keeping the folders inside the archive.
        /// </summary>
        public static void UnZipFile(string job)
        {
            string[] parts = job.Split(',');
            string filter = parts[1] == "" ? null : "(^|/)" + Regex.Escape(parts[1]).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            new FastZip().ExtractZip(parts[0], parts[3], filter);
        }

        /// <summary>
        /// Packs each listed file into a new zip file under its own name, with no folder.
        /// </summary>
        public static void ZipFile(string job)
        {
            string[] parts = job.Split(',');
            string[] files = parts[1].Split(';');
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(parts[0])))
            {
                foreach (string file in files)
                {
                    if (file == "") continue;
                    zip.PutNextEntry(new ZipEntry(file.Substring(file.LastIndexOfAny(new[] { '\\', '/' }) + 1)) { DateTime = File.GetLastWriteTime(file) });
                    using (FileStream source = File.OpenRead(file))
                        source.CopyTo(zip);
                }
            }
        }
    }
}
