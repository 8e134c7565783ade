/*
 * Packs folder trees into zip archives and unpacks archives to disk with SharpZipLib. ZipFile and
 * zip walk a folder recursively and write every file as an entry through one shared output stream,
 * reading each file whole to set its size and CRC. ZipFolder and subZip walk the same way but
 * stream files in blocks. The unZipFile overloads and UnZipFolder read entries one at a time from
 * a ZipInputStream and copy each entry's bytes to a file, skipping any entry whose path
 * IsWithinFolder places outside the target folder. Output archives are finished only after the
 * whole walk.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class SharpZipHelper
    {
        /// <summary>
        /// 压缩文件
        /// </summary>
        public void ZipFile(string strFile, string strZip)
        {
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
                strFile += Path.DirectorySeparatorChar;
            // File.Create replaces any archive already at strZip.
            ZipOutputStream s = new ZipOutputStream(File.Create(strZip));
            s.SetLevel(6); // 压缩质量和压缩速度的平衡点
            zip(strFile, s, strFile);
            // Finish writes the central directory after the last entry, so it must come after the
            // whole recursive walk.
            s.Finish();
            s.Close();
        }

        /// <summary>
        /// ZipFile的递归方法
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="outstream"></param>
        /// <param name="staticFile"></param>
        public void zip(string strFile, ZipOutputStream outstream, string staticFile)
        {
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
                strFile += Path.DirectorySeparatorChar;
            Crc32 crc = new Crc32();
            string[] filenames = Directory.GetFileSystemEntries(strFile);
            foreach (string file in filenames)//打包结构
            {
                if (Directory.Exists(file))                   //数据夹的场合，进行递归
                {
                    zip(file, outstream, staticFile);
                }
                else // 数据文件的场合，直接对数据文件进行压缩
                {
                    FileStream fs = File.OpenRead(file);
                    // Each file is read whole into a buffer of its length, so memory use follows
                    // the largest file, and the CRC below is computed over that buffer.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    // The entry name is the file path after the position of the last '/' in the
                    // root. Example: root '/data/in/' has its last '/' at index 8, so
                    // '/data/in/sub/a.txt' becomes 'sub/a.txt'. If the root holds no '/',
                    // LastIndexOf gives -1 and the name is the full path.
                    string currentEntryName = file.Substring(staticFile.LastIndexOf("/") + 1);
                    ZipEntry entry = new ZipEntry(currentEntryName);
                    entry.DateTime = DateTime.Now;
                    entry.Size = fs.Length;
                    fs.Close();
                    crc.Reset();
                    crc.Update(buffer);
                    entry.Crc = crc.Value;
                    outstream.PutNextEntry(entry);
                    outstream.Write(buffer, 0, buffer.Length);
                }
            }
        }

        /// <summary>
        /// 解压文件，默认创建子文件夹
        /// </summary>
        public string unZipFile(string TargetFile, string fileDir, bool isCreatChildFold, ref string msg)
        {
            //待解压的目录英文路径
            if (!Directory.Exists(fileDir))
                Directory.CreateDirectory(fileDir);
            //解压结果信息
            string rootFile = "";
            // The return value is the root file name on success but the failure text on error, so
            // callers tell the two apart by msg.
            msg = "";
            try
            {
                ZipInputStream s = new ZipInputStream(File.OpenRead(TargetFile.Trim()));
                ZipEntry theEntry;
                // path lives outside the loop and keeps its value from earlier entries unless a
                // branch below reassigns it; with isCreatChildFold false it stays fileDir and
                // every file lands flat there.
                string path = fileDir;
                string TmpsPath = "";

                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // This first containment check runs on the raw entry name: an entry such as
                    // '../x.txt' resolves outside fileDir and is skipped.
                    if (!IsWithinFolder(fileDir, fileDir + "/" + theEntry.Name))
                        continue;
                    //.JPG等，有些为空
                    TmpsPath = Path.GetDirectoryName(theEntry.Name);
                    // If the directory name contains '/', TmpsPath is cut to the text up to and
                    // including the first one, so 'a/b' gives 'a/'.
                    if (TmpsPath.IndexOf("/") >= 0)
                    {
                        TmpsPath = TmpsPath.Substring(0, TmpsPath.IndexOf("/") + 1);
                    }

                    //文件目录结构
                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    //得到文件名
                    string fileName = Path.GetFileName(theEntry.Name);
                    if (isCreatChildFold)
                    {
                        #region 判断是否要创建文件夹

                        if (directoryName != "")
                        {
                            // The folder is created, and path moved to it, only when it does not
                            // exist yet; an entry in an existing folder keeps the previous path
                            // unless the TmpsPath check below resets it.
                            if (!Directory.Exists(fileDir + "/" + directoryName))
                            {
                                path = fileDir + "/" + directoryName;
                                Directory.CreateDirectory(path);
                            }
                        }
                            //第一层目录
                        else if (directoryName == "" && fileName != "")
                        {
                            // rootFile holds a file found at the archive's top level; with
                            // several, the last one read wins, and it stays empty when
                            // isCreatChildFold is false.
                            path = fileDir;
                            rootFile = fileName;
                        }
                        else if (directoryName != "" && fileName != "")
                        {
                            if (directoryName.IndexOf("/") > 0)
                            {
                                path = fileDir + "/" + directoryName;
                            }
                        }
                        // Equality holds when TmpsPath was not cut, that is when the directory
                        // name has no '/'; path then becomes fileDir plus that directory. For a
                        // top-level file both are empty and path becomes fileDir followed by '/'.
                        if (directoryName == TmpsPath)
                        {
                            path = fileDir + "/" + TmpsPath;
                        }

                        #endregion
                    }


                    // Folder entries have an empty file name and write nothing. The second check
                    // tests the path actually written, which can differ from the raw name since
                    // path may carry over from earlier entries.
                    if (fileName != String.Empty && IsWithinFolder(fileDir, path + "/" + fileName))
                    {
                        FileStream streamWriter = File.Create(path + "/" + fileName);

                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // Read returns bytes of the current entry only and 0 at its end, so
                            // this loop copies exactly one entry in 2048-byte blocks.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }

                        streamWriter.Close();
                    }
                }
                s.Close();
                msg = "解压成功";

                return rootFile;
            }
            catch (Exception ex)
            {
                // Any exception, from opening the archive to writing a file, becomes the failure
                // text; files already written stay on disk.
                msg = "解压失败：" + ex.Message;
                return "解压失败：" + ex.Message;
            }
        }


        /// <summary>
        /// 解压文件,支持密码解压文件.
        /// </summary> 
        /// <param name="TargetFile"></param>
        /// <param name="fileDir"></param>
        /// <param name="isCreatChildFold"></param>
        /// <param name="msg"></param>
        /// <param name="strPassword"></param>
        /// <returns></returns>
        public string unZipFile(string TargetFile, string fileDir, bool isCreatChildFold, ref string msg, string strPassword = "")
        {
            // A call with all five arguments reaches this overload; a four-argument call binds to
            // the overload above, since C# prefers a candidate that needs no default filled in.
            // Entry handling matches that overload, with streams closed by using blocks.
            if (!Directory.Exists(fileDir))
                Directory.CreateDirectory(fileDir);
            //解压结果信息
            string rootFile = "";
            msg = "";
            try
            {
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(TargetFile.Trim())))
                {
                    // This is set before the first GetNextEntry, so the password applies to every
                    // entry read from this stream.
                    s.Password = strPassword;
                    ZipEntry theEntry;
                    string path = fileDir;
                    string TmpsPath = "";

                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        if (!IsWithinFolder(fileDir, fileDir + "/" + theEntry.Name))
                            continue;
                        //.JPG等，有些为空
                        TmpsPath = Path.GetDirectoryName(theEntry.Name);
                        if (TmpsPath.IndexOf("/") >= 0)
                        {
                            TmpsPath = TmpsPath.Substring(0, TmpsPath.IndexOf("/") + 1);
                        }

                        //文件目录结构
                        string directoryName = Path.GetDirectoryName(theEntry.Name);
                        //得到文件名
                        string fileName = Path.GetFileName(theEntry.Name);
                        if (isCreatChildFold)
                        {
                            #region 判断是否要创建文件夹

                            if (directoryName != "")
                            {
                                if (!Directory.Exists(fileDir + "/" + directoryName))
                                {
                                    path = fileDir + "/" + directoryName;
                                    Directory.CreateDirectory(path);
                                }
                            }
                                //第一层目录
                            else if (directoryName == "" && fileName != "")
                            {
                                path = fileDir;
                                rootFile = fileName;
                            }
                            else if (directoryName != "" && fileName != "")
                            {
                                if (directoryName.IndexOf("/") > 0)
                                {
                                    path = fileDir + "/" + directoryName;
                                }
                            }
                            if (directoryName == TmpsPath)
                            {
                                path = fileDir + "/" + TmpsPath;
                            }

                            #endregion
                        }


                        if (fileName != String.Empty && IsWithinFolder(fileDir, path + "/" + fileName))
                        {
                            using (FileStream streamWriter = File.Create(path + "/" + fileName))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    s.Close();
                }
                msg = "解压成功";

                return rootFile;
            }
            catch (Exception ex)
            {
                msg = "解压失败：" + ex.Message;
                return "解压失败：" + ex.Message;
            }
        }

        #region  支持目录批量压缩解压

        /// <summary>
        /// The first argument is the archive path and the second the folder to pack; the archive's
        /// parent folder is created first, and File.Create replaces an existing archive.
        /// </summary>
        public void ZipFolder(string StrZipFile, string strFolder)
        {
            string targetFileName = strFolder;
            string InPutDirection = StrZipFile;

            //创建目录
            Directory.CreateDirectory(Path.GetDirectoryName(InPutDirection));
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(InPutDirection)))
            {
                zipStream.SetLevel(6);
                subZip(targetFileName, targetFileName, zipStream);
                zipStream.Finish();
                zipStream.Close();
            }
        }

        /// <summary>
        /// 递归压缩目录
        /// </summary>
        private void subZip(string targetFileName, string nowFolder, ZipOutputStream zipStream)
        {
            //压缩文件
            string[] filenames = Directory.GetFileSystemEntries(nowFolder);
            // Only files become entries; folders are walked recursively, so an empty folder leaves
            // nothing in the archive.
            foreach (string file in filenames)
            {
                if (Directory.Exists(file))
                {
                    subZip(targetFileName, file, zipStream);
                }
                else
                {
                    using (FileStream fileStream = File.OpenRead(file))
                    {
                        byte[] buffer = new byte[4096];
                        // The entry name is the file path, lowercased, with everything up to the
                        // last separator ("/" or "\") in the root path removed, so a root given without
                        // a trailing separator keeps its own folder name in front. The casing of names
                        // in the archive is therefore lost.
                        string stringEntry = file.ToLower().Replace(targetFileName.Substring(0, targetFileName.LastIndexOfAny(new[] { '/', '\\' }) + 1).ToLower(), "");
                        ZipEntry entry = new ZipEntry(stringEntry);
                        entry.DateTime = DateTime.Now;
                        zipStream.PutNextEntry(entry);

                        int sizeRead;
                        do
                        {
                            // The last Read returns 0, and writing zero bytes changes nothing
                            // before the loop ends.
                            sizeRead = fileStream.Read(buffer, 0, buffer.Length);
                            zipStream.Write(buffer, 0, sizeRead);
                        } while (sizeRead > 0);
                    }
                }
            }
        }
        /// <summary>
        /// 解压目录
        /// </summary>  
        public void UnZipFolder(string sourceFile, string targetPath)
        {
            // UnZipFolderMethod returns true whenever it completes, so its result is discarded.
            UnZipFolderMethod(sourceFile, targetPath);
        }


        /// <summary>
        /// 解压目录
        /// </summary>
        /// <param name="sourceFile">源文件zip</param>
        /// <param name="targetPath">压缩文件夹目录</param>
        /// <returns></returns>
        private bool UnZipFolderMethod(string sourceFile, string targetPath)
        {
            // A missing archive raises an exception here, while unZipFile reports failures through
            // its text result.
            if (!File.Exists(sourceFile))
            {
                throw new FileNotFoundException(string.Format("指定的文件 {0} 没有找到", sourceFile));
            }
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            using (ZipInputStream ZipInputStream = new ZipInputStream(File.OpenRead(sourceFile)))
            {
                ZipEntry theEntry;
                while ((theEntry = ZipInputStream.GetNextEntry()) != null)
                {
                    // A top-level entry has an empty directory name, so pathToCreate is targetPath
                    // itself.
                    string pathToCreate = Path.Combine(targetPath, Path.GetDirectoryName(theEntry.Name));
                    string FileNane = Path.Combine(pathToCreate, Path.GetFileName(theEntry.Name));
                    // Entries resolving outside targetPath are skipped before any folder or file
                    // is made for them.
                    if (!IsWithinFolder(targetPath, FileNane))
                    {
                        continue;
                    }
                    if (pathToCreate.Length > 0)
                    {
                        Directory.CreateDirectory(pathToCreate);
                    }

                    if (FileNane != String.Empty)
                    {
                        // File.Create overwrites an existing file; the entry is copied in
                        // 4096-byte blocks until Read returns 0 at its end.
                        using (FileStream streamWriter = File.Create(FileNane))
                        {
                            int size = 4096;
                            byte[] data = new byte[4096];
                            while (true)
                            {
                                size = ZipInputStream.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsWithinFolder(string baseDir, string candidate)
        {
            // Both paths are made absolute, resolving '..' and relative parts, then given exactly
            // one trailing separator before a case-insensitive prefix test. Example: base 'C:\out'
            // becomes 'C:\out\'. 'C:\out\a.txt' passes. 'C:\out\..\a.txt' becomes 'C:\a.txt\' and
            // fails. 'C:\outside\a.txt' fails because the added separator stops 'C:\out' matching
            // a longer folder name. The base folder itself also passes.
            char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string basePath = Path.GetFullPath(baseDir).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(candidate).TrimEnd(separators) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
