// Stand-in for ZaoJiaSels.exe, the packer that the WPF program's Helper32 starts from <program folder>\bin (outside code that
// can't be had), written from those callers. Its argument is "<name>.<operation>"; the request file
// <program folder>\CacheDir\<name> holds paths joined by single spaces: for "spit" the archive, then the files to
// zip into it under their file names; for "compresszlib" / "decompresszlib" the source and the target file. On
// failure the message is left in <name>.ltp beside the request and no output stays behind.
using System;
using System.IO;
using System.Text.RegularExpressions;
using DelSole.DotZLibCompressor;
using ICSharpCode.SharpZipLib.Zip;

namespace ZaoJiaSels
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string arg = args.Length > 0 ? args[0] : "";
            string request = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "CacheDir", Path.GetFileNameWithoutExtension(arg));
            string target = null;
            bool created = false;
            try
            {
                string operation = Path.GetExtension(arg);
                if (operation != ".spit" && operation != ".compresszlib" && operation != ".decompresszlib")
                    throw new ArgumentException("Unknown operation: " + arg);
                // The callers pass full paths, which may hold spaces: a path begins where a space is followed by a root.
                string[] paths = Regex.Split(File.ReadAllText(request).Trim(), @" (?=[A-Za-z]:[\\/]|[\\/])");
                target = paths[operation == ".spit" ? 0 : 1];
                created = !File.Exists(target);
                if (operation == ".spit")
                    Zip(paths);
                else if (operation == ".compresszlib")
                    DotZLib.Compress(paths[0], paths[1]);
                else
                    DotZLib.Decompress(paths[0], paths[1]);
                return 0;
            }
            catch (Exception e)
            {
                // A zip tried as zlib must leave no target: the reader takes a target that exists as restored.
                if (created && File.Exists(target)) File.Delete(target);
                File.WriteAllText(request + ".ltp", e.Message);
                return 1;
            }
        }

        /// <summary>Writes the files paths[1..] into the new archive paths[0], each under its file name.</summary>
        private static void Zip(string[] paths)
        {
            using (var zip = new ZipOutputStream(File.Create(paths[0])))
            {
                for (int i = 1; i < paths.Length; i++)
                {
                    zip.PutNextEntry(new ZipEntry(Path.GetFileName(paths[i])) { DateTime = File.GetLastWriteTime(paths[i]) });
                    using (FileStream fs = File.OpenRead(paths[i])) fs.CopyTo(zip);
                    zip.CloseEntry();
                }
            }
        }
    }
}
