// Stand-in for the Xceed Zip COM library (outside code that can't be had): the members that BeldeDor.WPF.ZaoJia.Common's XceedZipHelper
// calls, written from that caller. The zip work is handed on to SharpZipLib.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace XceedZipLib
{
    /// <summary>What the component is doing: idle, or inside Zip / Unzip (GetZipContents reads as unzipping).</summary>
    public enum xcdCurrentOperation
    {
        xcoIdle,
        xcoZip,
        xcoUnzip
    }

    /// <summary>The result of an operation.</summary>
    public enum xcdError
    {
        xerSuccess,
        /// <summary>ZipFilename names no file.</summary>
        xerZipFileNotFound,
        /// <summary>No file matched FilesToProcess.</summary>
        xerNothingToDo,
        /// <summary>The archive could not be read or written (damaged, wrong password, no access...).</summary>
        xerFailed
    }

    /// <summary>The form in which GetZipContents hands back the archive's contents.</summary>
    public enum xcdContentsFormat
    {
        xcfCollection
    }

    /// <summary>The names of the entries of an archive, as GetZipContents lists them.</summary>
    public class XceedZipItems : List<string>
    {
    }

    /// <summary>
    /// Zips and unzips files: ZipFilename is the archive; FilesToProcess the files, ';'-separated, with wildcards
    /// allowed ("" = all when unzipping); UnzipToFolder where Unzip writes; EncryptionPassword the password.
    /// </summary>
    public class XceedZip
    {
        public xcdCurrentOperation CurrentOperation { get; private set; }
        public string ZipFilename { get; set; } = "";
        public string FilesToProcess { get; set; } = "";
        public bool ProcessSubfolders { get; set; }
        public string UnzipToFolder { get; set; } = "";
        public string EncryptionPassword { get; set; } = "";

        /// <summary>Writes the files named by FilesToProcess into a new archive ZipFilename.</summary>
        public xcdError Zip()
        {
            var files = new List<KeyValuePair<string, string>>(); // path on disk, name in the archive
            foreach (string spec in Specs())
            {
                string dir = Path.GetDirectoryName(spec);
                if (string.IsNullOrEmpty(dir)) dir = ".";
                string pattern = Path.GetFileName(spec);
                if (!Directory.Exists(dir)) continue;
                foreach (string file in Directory.GetFiles(dir, pattern, ProcessSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                    files.Add(new KeyValuePair<string, string>(file, ProcessSubfolders ? file.Substring(dir.Length).TrimStart('/', '\\') : Path.GetFileName(file)));
            }
            if (files.Count == 0) return xcdError.xerNothingToDo;
            return Run(xcdCurrentOperation.xcoZip, () =>
            {
                using (var zip = new ZipOutputStream(File.Create(ZipFilename)))
                {
                    if (!string.IsNullOrEmpty(EncryptionPassword)) zip.Password = EncryptionPassword;
                    foreach (var file in files)
                    {
                        zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(file.Value)) { DateTime = File.GetLastWriteTime(file.Key) });
                        using (FileStream fs = File.OpenRead(file.Key)) fs.CopyTo(zip);
                        zip.CloseEntry();
                    }
                }
                return xcdError.xerSuccess;
            });
        }

        /// <summary>Extracts the entries of ZipFilename whose names match FilesToProcess into UnzipToFolder.</summary>
        public xcdError Unzip()
        {
            if (!File.Exists(ZipFilename)) return xcdError.xerZipFileNotFound;
            return Run(xcdCurrentOperation.xcoUnzip, () =>
            {
                int count = 0;
                using (var zip = new ZipFile(ZipFilename))
                {
                    if (!string.IsNullOrEmpty(EncryptionPassword)) zip.Password = EncryptionPassword;
                    foreach (ZipEntry entry in zip)
                    {
                        string name = entry.Name.Replace('\\', '/');
                        if (!entry.IsFile || !Matches(name)) continue;
                        string target = Path.GetFullPath(Path.Combine(UnzipToFolder, name));
                        if (!target.StartsWith(Path.GetFullPath(UnzipToFolder), StringComparison.OrdinalIgnoreCase)) continue;
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        using (Stream input = zip.GetInputStream(entry))
                        using (FileStream output = File.Create(target))
                            input.CopyTo(output);
                        count++;
                    }
                }
                return count == 0 ? xcdError.xerNothingToDo : xcdError.xerSuccess;
            });
        }

        /// <summary>Hands back in contents an XceedZipItems with the names of the entries of ZipFilename.</summary>
        public xcdError GetZipContents(ref object contents, xcdContentsFormat format)
        {
            if (!File.Exists(ZipFilename)) return xcdError.xerZipFileNotFound;
            var items = new XceedZipItems();
            xcdError result = Run(xcdCurrentOperation.xcoUnzip, () =>
            {
                using (var zip = new ZipFile(ZipFilename))
                    foreach (ZipEntry entry in zip)
                        if (entry.IsFile && Matches(entry.Name)) items.Add(entry.Name);
                return xcdError.xerSuccess;
            });
            contents = items;
            return result;
        }

        private xcdError Run(xcdCurrentOperation operation, Func<xcdError> work)
        {
            CurrentOperation = operation;
            try
            {
                return work();
            }
            catch (Exception e) when (e is IOException || e is ZipException || e is UnauthorizedAccessException)
            {
                return xcdError.xerFailed;
            }
            finally
            {
                CurrentOperation = xcdCurrentOperation.xcoIdle;
            }
        }

        private IEnumerable<string> Specs()
        {
            return (FilesToProcess ?? "").Split(';').Select(s => s.Trim()).Where(s => s.Length > 0);
        }

        /// <summary>Whether an entry name matches one of FilesToProcess (by file name, * and ? as wildcards).</summary>
        private bool Matches(string entryName)
        {
            List<string> specs = Specs().ToList();
            if (specs.Count == 0) return true;
            string name = Path.GetFileName(entryName);
            return specs.Any(spec => Regex.IsMatch(name, "^" + Regex.Escape(Path.GetFileName(spec)).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase));
        }
    }
}
