/*
 * Packs a folder tree into a zip archive and unpacks an archive into a folder, using SharpZipLib.
 * ZipFile opens the output stream, adds a trailing separator to the root path and passes both to
 * zip. zip walks the tree recursively, reads each file fully into memory, computes its CRC-32 and
 * writes it as an entry. unZipFile reads entries in order, picks a target folder for each, checks
 * with IsUnderFolder that folders and files resolve inside the destination, and copies data in
 * 2048-byte chunks. Its errors are caught and returned as text.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksums;

namespace BeldeDor.Win.ZaoJiaDb.Common.Helpers
{
    public class SharpZipHelper
    {
        /// <summary>
        /// 压缩文件夹
        /// </summary>
        /// <param name="strFile">要压缩的文件夹路径</param>
        /// <param name="strZip">压缩文件路径</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ZipFile(string strFile, string strZip)
        {
            int mPos = strFile.Length;
            char strChar = strFile[mPos - 1];
            // strFile must be non-empty, or indexing its last character throws before any archive
            // is created.
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
            {
                strFile = strFile + Path.DirectorySeparatorChar;
            }
            ZipOutputStream s = new ZipOutputStream(File.Create(strZip));
            // Compression level on SharpZipLib's 0 to 9 scale.
            s.SetLevel(6);
            // The root goes in both as the folder to walk and as staticFile, the base that every
            // recursive level keeps for naming entries.
            zip(strFile, s, strFile);
            // Finish writes the archive's closing directory, and Close then releases the
            // underlying file.
            s.Finish();
            s.Close();
        }

        /// <summary>
        /// 递归压缩文件夹的内部方法
        /// </summary>
        /// <param name="strFile">压缩文件夹路径</param>   
        /// <param name="outstream">压缩输出流</param>   
        /// <param name="staticFile">压缩根目录路径</param>   
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void zip(string strFile, ZipOutputStream outstream, string staticFile)
        {
            // Paths from GetFileSystemEntries have no trailing separator, so recursive calls get
            // one added here.
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
                strFile += Path.DirectorySeparatorChar;
            // One Crc32 is shared by all files at this level, which is why it is reset before each
            // file.
            Crc32 crc = new Crc32();

            // Files and subfolders come back together, and Directory.Exists tells them apart. Only
            // files become entries, so empty folders leave no trace in the archive.
            string[] filenames = Directory.GetFileSystemEntries(strFile);
            foreach (string file in filenames) 
            {
                if (Directory.Exists(file)) //文件夹   
                {
                    zip(file, outstream, staticFile);
                }
                else //文件   
                {
                    FileStream fs = File.OpenRead(file);

                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    string tempfile = file.Substring(staticFile.LastIndexOf("") + 1);//这里是在压缩文件内部产生了文件夹，我们必须这么做   
                    ZipEntry entry = new ZipEntry(tempfile);

                    entry.DateTime = DateTime.Now;
                    // Size and Crc are set before PutNextEntry writes the entry header. DateTime
                    // is the packing time, not the file's own timestamp.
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

        ///<summary>
        /// 解压功能(解压压缩文件到指定目录)
        ///</summary>
        ///<param name="TargetFile">压缩文件</param>
        ///<param name="fileDir">解压文件存放路径</param>
        ///<param name="isCreatChildFold">是否在解压目录中，创建同名子文件夹</param>
        ///<param name="msg">成功或错误信息</param>
        /// <returns>解压到根目录的文件名，失败时为错误信息</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string unZipFile(string TargetFile, string fileDir, bool isCreatChildFold, ref string msg)
        {
            // The destination is created before the archive is opened, so it exists even when
            // opening fails.
            if (!Directory.Exists(fileDir))
            {
                Directory.CreateDirectory(fileDir);
            }
            // Stays empty unless isCreatChildFold is true and a file sits at the archive root. It
            // then holds the last such name.
            string rootFile = "";
            msg = "";
            try
            {
                //读取压缩文件(zip文件)，准备解压缩
                ZipInputStream s = new ZipInputStream(File.OpenRead(TargetFile.Trim()));
                ZipEntry theEntry;
                // path is set only in some branches, so an entry that matches none of them reuses
                // the previous entry's folder.
                string path = fileDir;//解压路径
                String rootDir = "";
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    //记录跟目录
                    rootDir = Path.GetDirectoryName(theEntry.Name);
                    // Keeps the first segment with its slash, so a directory name "a/b" gives
                    // "a/".
                    if (rootDir.IndexOf("/") >= 0)
                    {
                        rootDir = rootDir.Substring(0, rootDir.IndexOf("/") + 1);
                    }
                    string dir = Path.GetDirectoryName(theEntry.Name);//获取目录名
                    string fileName = Path.GetFileName(theEntry.Name);//获取文件名，不带路径

                    //是否需要创建压缩文件的目录结构
                    if (isCreatChildFold)
                    {//是
                        // A folder is only created when it is missing. When it already exists,
                        // path is not updated in this branch.
                        if (dir != "")//为空，则是解压在当前目录，否则解压在该目录下的子目录
                        {
                            if (!Directory.Exists(fileDir + "" + dir))//判断目录是否存在，如果不存在就创建一个
                            {
                                path = fileDir + "" + dir;
                                // The check runs before CreateDirectory, so no folder is made
                                // outside fileDir. The throw ends the whole extraction through the
                                // catch below.
                                if (!IsUnderFolder(fileDir, path))
                                {
                                    throw new InvalidDataException("压缩包中的路径超出解压目录: " + theEntry.Name);
                                }
                                Directory.CreateDirectory(path);
                            }
                        }
                        else if (dir == "" && fileName != "")//为空，则是解压在当前目录
                        {
                            path = fileDir;
                            rootFile = fileName;
                        }
                        else if (dir != "" && fileName != "")//指定文件目录
                        {
                            if (dir.IndexOf("/") > 0)
                            {
                                path = fileDir + "" + dir;
                            }

                        }
                        //特殊的情况，确保压缩文件的根目录存在
                        if (dir == rootDir)
                        {
                            path = fileDir + "" + rootDir;
                        }

                    }
                    //以下为解压压缩文件中的文件到指定目录中path
                    if (fileName != String.Empty)
                    {
                        // Each file's full path is checked before File.Create, so a name
                        // containing ".." cannot write outside fileDir.
                        if (!IsUnderFolder(fileDir, path + "" + fileName))
                        {
                            throw new InvalidDataException("压缩包中的路径超出解压目录: " + theEntry.Name);
                        }
                        FileStream streamWriter = File.Create(path + "" + fileName);

                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // Read returns 0 at the end of the current entry, which ends the copy
                            // for that file.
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
                msg = "解压缩成功!";
                return rootFile;
            }
            catch (Exception ex)
            {
                // On failure the return value carries the same message as msg, so callers must
                // check msg before treating the return as a file name.
                msg = "解压失败," + ex.Message;
                return "解压失败," + ex.Message;
            }
        }  

        /// <summary>
        /// 判断目标路径是否位于指定目录之内
        /// </summary>
        private static bool IsUnderFolder(string baseDir, string target)
        {
            // GetFullPath resolves relative parts and "..", so the comparison is between real
            // absolute paths.
            string fullBase = Path.GetFullPath(baseDir);
            // Without the trailing separator, a base such as C:\out would also match C:\output\x.
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }
            string fullTarget = Path.GetFullPath(target);
            // The comparison ignores case, matching how Windows treats paths.
            return fullTarget.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }


    }
}
