/*
 * Packs one new.dll from a directory into a password-protected zip archive whose name must end in
 * .XWT, then rewrites that archive with a 256-byte block before it and another after it. The
 * blocks are built from the archive's own bytes. Encrypt drives this through MakeZipFile and
 * GetFileData. GetZtbXmlFile reverses the framing by dropping the first and last 256 bytes, which
 * gives back the plain zip bytes. A separate private routine zips a folder's files without a
 * password.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class XmlZipEncrypt
    {
        public static void Encrypt(string routePath, string Zipedfiledname, string password, bool fromTB)
        {
            // Header block written before the zip bytes; always exactly 256 bytes, so
            // GetZtbXmlFile can strip a fixed length.
            byte[] debugFlag1 = new byte[256];
            // Trailer block written after the zip bytes, also fixed at 256 bytes.
            byte[] debugFlag2 = new byte[256];
            byte[] kongzhi = new byte[1];
            long fileLength;
            // Both branches do the same work: zip routePath\new.dll with level 6, the given
            // password and the current time as the archive comment.
            if (fromTB)
            {
                string[] filenamelist = new System.Collections.ArrayList() { routePath + "\\new.dll" }.ToArray(typeof(string)) as string[];
                // The entry name is the path minus the routePath prefix, so routePath "C:\work"
                // gives the entry "\new.dll". Zipedfiledname must end in .XWT; otherwise the
                // method deletes that path and returns "1", and opening it at the read below
                // throws.
                MakeZipFile(routePath, filenamelist, Zipedfiledname, 6, password, DateTime.Now.ToString());
                fileLength = new FileInfo(routePath + "\\new.dll").Length;
                byte[] bytes1 = GetFileData(routePath + "\\new.dll");
            }
            else
            {
                string[] filenamelist = new System.Collections.ArrayList() { routePath + "\\new.dll" }.ToArray(typeof(string)) as string[];
                MakeZipFile(routePath, filenamelist, Zipedfiledname, 6, password, DateTime.Now.ToString());
                fileLength = new FileInfo(routePath + "\\new.dll").Length;
                byte[] bytes1 = GetFileData(routePath + "\\new.dll");
            }
            // Reads back the finished archive so it can be wrapped; the file is overwritten in
            // place at the end.
            byte[] bytes = GetFileData(Zipedfiledname);
            // Archives over 256 bytes give a header of their first 256 bytes, and a trailer of the
            // 256 bytes that end one byte before the last.
            if (bytes.Length > 256)
            {
                Buffer.BlockCopy(bytes, 0, debugFlag1, 0, 256);
                Buffer.BlockCopy(bytes, bytes.Length - 257, debugFlag2, 0, 256);
            }
            else
            {
                if (bytes.Length < 64)
                {
                    Buffer.BlockCopy(bytes, 0, debugFlag1, 0, bytes.Length);
                    Buffer.BlockCopy(kongzhi, 0, debugFlag1, bytes.Length, 64 - bytes.Length);
                    // Tiles the first 64 bytes across the rest of the header, then the trailer
                    // becomes an exact copy of the header.
                    Buffer.BlockCopy(debugFlag1, 0, debugFlag1, 64, 64);
                    Buffer.BlockCopy(debugFlag1, 0, debugFlag1, 128, 64);
                    Buffer.BlockCopy(debugFlag1, 0, debugFlag1, 192, 64);
                    Buffer.BlockCopy(debugFlag1, 0, debugFlag2, 0, 256);
                }
                else
                {
                    // For archives of 64 to 256 bytes, the first 64 bytes are repeated four times
                    // to fill the header.
                    Buffer.BlockCopy(bytes, 0, debugFlag1, 0, 64);
                    Buffer.BlockCopy(bytes, 0, debugFlag1, 64, 64);
                    Buffer.BlockCopy(bytes, 0, debugFlag1, 128, 64);
                    Buffer.BlockCopy(bytes, 0, debugFlag1, 192, 64);
                    // The trailer repeats four times the 64 bytes that end one byte before the
                    // archive's last byte.
                    Buffer.BlockCopy(bytes, bytes.Length - 65, debugFlag2, 0, 64);
                    Buffer.BlockCopy(bytes, bytes.Length - 65, debugFlag2, 64, 64);
                    Buffer.BlockCopy(bytes, bytes.Length - 65, debugFlag2, 128, 64);
                    Buffer.BlockCopy(bytes, bytes.Length - 65, debugFlag2, 192, 64);
                }
            }

            // Layout is header, zip bytes, trailer. For example, a 1000-byte zip becomes 256 +
            // 1000 + 256 = 1512 bytes.
            byte[] all = new byte[debugFlag1.Length + debugFlag2.Length + bytes.Length];
            Buffer.BlockCopy(debugFlag1, 0, all, 0, debugFlag1.Length);
            Buffer.BlockCopy(bytes, 0, all, debugFlag1.Length, bytes.Length);
            Buffer.BlockCopy(debugFlag2, 0, all, debugFlag1.Length + bytes.Length, debugFlag2.Length);

            File.WriteAllBytes(Zipedfiledname, all);
        }
        protected static byte[] GetFileData(string fileUrl)
        {
            // If the file can't be opened, the exception propagates, because this line is outside
            // the try.
            FileStream fs = new FileStream(fileUrl, FileMode.Open, FileAccess.Read);
            try
            {
                byte[] buffur = new byte[fs.Length];
                // Reads the whole file in one call; a read exception returns null instead of
                // throwing, and callers then fail on the null array.
                fs.Read(buffur, 0, (int)fs.Length);
                return buffur;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (fs != null)
                {
                    //关闭资源
                    fs.Close();
                }
            }
        }
        protected byte[] AuthGetFileData(string fileUrl)
        {
            // OpenOrCreate creates an empty file when the path is missing, so that case returns an
            // empty array rather than throwing.
            using (FileStream fs = new FileStream(fileUrl, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                byte[] byteFile = new byte[fs.Length];
                using (BinaryReader btreader = new BinaryReader(fs))
                {

                    byteFile = btreader.ReadBytes(byteFile.Length);
                    btreader.Close();
                }
                return byteFile;
            }

        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="routePath">根路径，压缩包内的条目名为文件路径去掉此前缀后的部分。</param>
        /// <param name="filenameToZip">想要压缩的文件的完整的物理路径的集合。</param>
        /// <param name="Zipedfiledname">压缩后的压缩包的完整路径。在执行压缩方法前得判断这个路径是否有重名的文件。</param>
        /// <param name="CompressionLevel">压缩的级别。</param>
        /// <param name="password">压缩时的密码</param>
        /// <param name="comment">压缩包的注释</param>
        public static string MakeZipFile(string routePath, string[] filenameToZip, string Zipedfiledname, int CompressionLevel, string password, string comment)
        {
            ZipOutputStream zipOutStream = null;
            FileStream fileStream = null;
            try
            {
                //如果不是XWT了.
                Regex r = new Regex(@".+\.XWT$");
                // The name must end in ".XWT" with at least one character before it, and case must
                // match. Otherwise any existing file at that path is deleted and "1" is returned
                // without writing anything.
                if (!r.Match(Zipedfiledname).Success)
                {
                    System.IO.File.Delete(Zipedfiledname);
                    return "1";
                }

                // FileMode.Create truncates an existing archive of the same name.
                zipOutStream = new ZipOutputStream(System.IO.File.Open(Zipedfiledname, System.IO.FileMode.Create));

                // The password and comment are applied only when non-empty; null or "" leaves the
                // archive unprotected or without a comment.
                if (password != null && password.Length > 0)
                    zipOutStream.Password = password;

                if (comment != null && comment.Length > 0)
                    zipOutStream.SetComment(comment);

                zipOutStream.SetLevel(CompressionLevel);

                for (int i = 0; i < filenameToZip.Length; i++)
                {
                    string fileNmae = filenameToZip[i];

                    string filePath = fileNmae;

                    // Kept outside the loop so the catch below can close the file that was open
                    // when a failure occurred.
                    fileStream = System.IO.File.OpenRead(filePath);

                    // Each path must start with routePath, since the entry name is everything
                    // after routePath's length.
                    zipOutStream.PutNextEntry(new ZipEntry(filePath.Substring(routePath.Length))
                    {
                        DateTime = DateTime.Now,
                        Size = fileStream.Length
                    });

                    //压缩文件不是XWT
                    Regex reg = new Regex(@".+\.XWT$");
                    if (!reg.Match(Zipedfiledname).Success)
                    {
                        System.IO.File.Delete(Zipedfiledname);
                        return "2";
                    }

                    byte[] buffer = new byte[2048];
                    try
                    {
                        int sizeRead = 0;
                        // Copies in 2 KB chunks until Read returns 0; the final zero-length Write
                        // is harmless.
                        do
                        {
                            sizeRead = fileStream.Read(buffer, 0, buffer.Length);
                            zipOutStream.Write(buffer, 0, sizeRead);
                        } while (sizeRead > 0);
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }

                    fileStream.Close();

                }

                // Finish writes the zip central directory; without it the archive can't be opened.
                zipOutStream.Finish();
                zipOutStream.Close();
            }
            catch (Exception ex)
            {
                if (fileStream != null)
                    fileStream.Close();
                if (zipOutStream != null)
                {
                    try { zipOutStream.Close(); } catch (Exception) { }
                }
                // On any failure the partial archive is removed, so no half-written .XWT is left
                // behind, and the exception is rethrown.
                System.IO.File.Delete(Zipedfiledname);
                throw ex;
            }
            // An empty string signals success; "1" and "2" are the early-exit codes.
            return "";
        }

        #region 压缩文件夹中的文件
        /// <summary>
        /// 压缩文件夹下的文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="zipfilepath">压缩后的存放zip路径</param>
        private static void zip(string path, string zipfilepath)
        {
            // A missing folder is only reported on the console; no archive is created.
            if (!Directory.Exists(path))
            {
                Console.WriteLine("Directory {0} not exists.", path);
                return;
            }

            try
            {
                System.Collections.Generic.List<string> commonfile = new System.Collections.Generic.List<string>();
                string[] filenames = Directory.GetFiles(path);
                foreach (var filename in filenames)
                {
                    commonfile.Add(filename);
                }

                // Only files directly in path and in its immediate subfolders are collected;
                // deeper levels are not visited.
                string[] paths = Directory.GetDirectories(path);
                foreach (var ph in paths)
                {
                    string[] dirfilenames = Directory.GetFiles(ph);
                    foreach (var filename in dirfilenames)
                    {
                        commonfile.Add(filename);
                    }
                }

                // Entry names are made relative by removing "path\", so "D:\a\sub\x.txt" zipped
                // from "D:\a" becomes "sub\x.txt".
                string basepath = path + "\\";
                using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipfilepath)))
                {
                    zipStream.SetLevel(9);

                    var buffer = new byte[4096];
                    foreach (var file in commonfile)
                    {
                        ZipEntry entry = new ZipEntry(file.Replace(basepath, string.Empty))
                        {
                            DateTime = DateTime.Now
                        };
                        zipStream.PutNextEntry(entry);
                        using (var fs = File.OpenRead(file))
                        {
                            int sourceBytes;
                            do
                            {
                                sourceBytes = fs.Read(buffer, 0, buffer.Length);
                                zipStream.Write(buffer, 0, sourceBytes);
                            } while (sourceBytes > 0);
                        }
                    }

                    // Directory entries are added after all file entries, one for each immediate
                    // subfolder.
                    foreach (var ph in paths)
                    {
                        ZipEntry dirEntry = new ZipEntry(ph.Replace(basepath, string.Empty) + "//");
                        zipStream.PutNextEntry(dirEntry);
                    }
                    zipStream.Finish();
                    zipStream.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the console and not rethrown, so callers can't tell that
                // the zip failed.
                Console.WriteLine("Exception during processing {0}", ex);
            }
        }
        #endregion

        public static void GetZtbXmlFile(string orgfile, string XmlZipTo)
        {
            byte[] debugFlag1 = new byte[256];
            byte[] debugFlag2 = new byte[256];
            byte[] bytes = GetFileData(orgfile);
            int headerLength = 256;
            int trailerLength = 256;
            // The input must be at least 512 bytes, or the array size is negative and this line
            // throws. A null from GetFileData also fails here.
            byte[] all = new byte[bytes.Length - headerLength - trailerLength];

            // Skips the 256-byte header and stops before the 256-byte trailer: a 1512-byte file
            // yields the 1000 original zip bytes from offset 256.
            Buffer.BlockCopy(bytes, headerLength, all, 0, all.Length);

            File.WriteAllBytes(XmlZipTo, all);
        }
    }
}
