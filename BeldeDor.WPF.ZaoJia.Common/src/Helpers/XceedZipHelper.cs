/*
 * Wraps one shared XceedZip component to create archives, read an archive comment and extract
 * files. Each operation first checks that the component is idle and otherwise returns false. It
 * then sets the ZipFilename, folder and file-filter properties before calling Zip, Unzip or
 * GetZipContents, and those properties persist on the shared instance between calls. Archive
 * comments reach _sComment through zip_ZipComment, and GetZipComment and ZipFileExist read that
 * field back after a contents listing. The five-argument UnZipFile chains ZipFileExist,
 * IsTempSubFolder and an optional user prompt to extract into a per-comment folder under the
 * application's temp directory.
 */
using System;
using System.Linq;
using System.Windows;
using System.IO;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class XceedZipHelper
    {
        public XceedZipLib.XceedZip zip = new XceedZipLib.XceedZip();
        private string _sComment;
        public void zip_ZipComment(ref string sComment)//压缩注释
        {
            // While zipping, a null or empty comment is replaced with the current date and time;
            // during any other operation the incoming comment is stored for later reads.
            if (zip.CurrentOperation.ToString() == "xcoZip")
            {
                if (sComment == null || sComment == "")
                    sComment = DateTime.Now.ToString();
            }
            else
            {
                _sComment = sComment;
            }
        }
        public string GetZipComment(string StrZipFile)//压缩注释
        {
            XceedZipLib.XceedZipItems datacollection = null;
            _sComment = "";
            // Only answers while an unzip is in progress; at other times it returns an empty
            // string without touching the archive.
            if (zip.CurrentOperation.ToString() != "xcoUnzip")
            {
                return "";
            }
            else
            {
                zip.ZipFilename = StrZipFile;
                zip.FilesToProcess = "";
                object contents = datacollection;
                XceedZipLib.xcdError X = zip.GetZipContents(ref contents, XceedZipLib.xcdContentsFormat.xcfCollection);
                // _sComment was cleared above, so a successful listing returns whatever comment
                // zip_ZipComment stored in the meantime, or an empty string.
                if (X == XceedZipLib.xcdError.xerSuccess)
                {
                    return _sComment;
                }
                else
                {
                    return "";
                }
            }
        }
        #region 压缩文件
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="StrZipFile">生成的压缩包完整路径(不需要加.zip) "D:\SOETToolKit\test\" + F_ProjectTitle + "_trans.zip";</param>
        /// <param name="StrUnZipFile">压缩包中的文件名 "D:\SOETToolKit\test\TenderReq.xml;D:\SOETToolKit\test\电力资源查询.jpg"</param>
        /// <returns>压缩是否成功</returns>
        public bool ZipFile(string StrZipFile, string StrUnZipFile)
        {
            if (zip.CurrentOperation != XceedZipLib.xcdCurrentOperation.xcoIdle)
            {
                return false;
            }
            else
            {
                // Subfolders are not walked; FilesToProcess takes the list of source files, e.g.
                // two paths joined with a semicolon as in the summary above.
                zip.ProcessSubfolders = false;
                zip.ZipFilename = StrZipFile;
                zip.FilesToProcess = StrUnZipFile;
                XceedZipLib.xcdError X = zip.Zip();
                if (X == XceedZipLib.xcdError.xerSuccess)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion
        #region 解压文件
        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="StrZipFile">要解压的压缩包完整路径(需加.zip)</param>
        /// <param name="StrUnZipFile">压缩包中要解压的文件(可以使用通配符) *.*</param>
        /// <param name="StrComment">压缩包中要解压的文件的效验码(投标) F_TemplateFile+","+F_SegmentExplain+","+F_B1_Control</param>
        /// <param name="StrDesFold">要解压到的目的文件夹</param>
        /// <returns></returns>
        public bool UnZipFile(string StrZipFile, string StrUnZipFile, string StrComment, string StrDesFold, bool BolOpenGC)
        {
            try
            {
                if (zip.CurrentOperation != XceedZipLib.xcdCurrentOperation.xcoIdle)
                {
                    return false;
                }
                // Stays true unless the user declines to overwrite an earlier extraction.
                bool BolReGlod = true;
                // On a successful listing, StrComment is replaced by the archive's comment, which
                // then names the subfolder under temp\ used below.
                if (ZipFileExist(StrZipFile, StrUnZipFile, ref StrComment))
                {
                    bool BolCommentFolder = IsTempSubFolder(StrComment);
                    // Prompts only when prompting is enabled, the comment passes IsTempSubFolder
                    // and the file already exists from an earlier extraction; answering Yes
                    // deletes that whole folder recursively before extracting again.
                    if (BolOpenGC && BolCommentFolder && File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"temp\" + StrComment + @"\" + StrUnZipFile))
                    {
                        if (MessageBox.Show("该文件已经存在，已经上次上传的历史记录，是否需要覆盖并重新打开？","投标文件",MessageBoxButton.YesNo,MessageBoxImage.Warning) == MessageBoxResult.No)
                        {
                            BolReGlod = false;
                        }
                        else
                        {
                            Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + @"temp\" + StrComment, true);
                            BolReGlod = true;
                        }
                    }
                    if (BolReGlod)
                    {
                        zip.ZipFilename = StrZipFile;
                        // An empty destination means extracting to temp\<comment>, which needs a
                        // comment that passes IsTempSubFolder; otherwise the call fails.
                        if (StrDesFold == "")
                        {
                            if (!BolCommentFolder)
                            {
                                return false;
                            }
                            zip.UnzipToFolder = AppDomain.CurrentDomain.BaseDirectory + @"temp\" + StrComment;
                        }
                        else
                        {
                            zip.UnzipToFolder = StrDesFold;
                        }
                        XceedZipLib.xcdError X = zip.Unzip();
                        if (X == XceedZipLib.xcdError.xerSuccess)
                        {
                            return true;
                        }
                        return false;
                    }
                }
                // Reached when the listing failed or the user chose No; both cases return true
                // without extracting.
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region 解压文件
        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="StrZipFile">要解压的压缩包完整路径(需加.zip)</param>
        /// <param name="StrUnZipFile">压缩包中要解压的文件(可以使用通配符) *.*</param>
        /// <param name="StrDesFold">要解压到的目的文件夹</param>
        /// <param name="StrPwd">压缩包的解压密码</param>
        /// <returns></returns>
        public bool UnZipFile(string StrZipFile, string StrUnZipFile, string StrDesFold, string StrPwd)
        {
            try
            {
                if (zip.CurrentOperation != XceedZipLib.xcdCurrentOperation.xcoIdle)
                {
                    return false;
                }
                XceedZipLib.xcdError X;
                bool BolReGlod = false;
                zip.ZipFilename = StrZipFile;
                zip.UnzipToFolder = StrDesFold;
                // Only the file-name part of StrUnZipFile is used as the filter, e.g. "a\b\x.xml"
                // becomes "x.xml".
                zip.FilesToProcess = Path.GetFileName(StrUnZipFile);
                // The password stays set on the shared component after this call.
                zip.EncryptionPassword = StrPwd;
                X = zip.Unzip();
                // Success is judged by the result's enum name matching xerAllFilesSuccess; any
                // other result returns false.
                if (X.ToString() == "xerAllFilesSuccess")
                {
                    BolReGlod = true;
                }
                return BolReGlod;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion
        /// <summary>
        /// Returns false when any segment split on \ or / contains ".." and consists only of dots
        /// and trailing spaces, e.g. "a\..\b" or "... "; "..x", "." and null pass.
        /// </summary>
        private static bool IsTempSubFolder(string sub)
        {
            if (sub == null)
            {
                return true;
            }
            foreach (string part in sub.Split('\\', '/'))
            {
                if (part.IndexOf("..") >= 0 && part.TrimEnd(' ', '.').Length == 0)
                {
                    return false;
                }
            }
            return true;
        }
        #region 判断压缩包中是否存在此文件
        /// <summary>
        /// 判断压缩包中是否存在此文件
        /// </summary>
        /// <param name="StrZipFile">要判断的压缩包完整路径(需加.zip)</param>
        /// <param name="StrUnZipFile">压缩包中要判断的文件</param>
        /// <param name="StrComment">压缩包中要解压的文件的效验码</param>
        /// <returns></returns>
        public bool ZipFileExist(string StrZipFile, string StrUnZipFile, ref string StrComment)
        {
            try
            {
                if (zip.CurrentOperation != XceedZipLib.xcdCurrentOperation.xcoIdle)
                {
                    return false;
                }
                XceedZipLib.xcdError X;
                bool BolReGlod = false;
                XceedZipLib.XceedZipItems datacollection = null;
                zip.ZipFilename = StrZipFile;
                zip.FilesToProcess = "";
                object contents = datacollection;
                // Lists every entry because FilesToProcess was cleared; returns true only when the
                // listing ends with xerAllFilesSuccess, and then StrComment receives the comment
                // captured in _sComment.
                X = zip.GetZipContents(ref contents, XceedZipLib.xcdContentsFormat.xcfCollection);
                if (X.ToString() == "xerAllFilesSuccess")
                {
                    StrComment = _sComment;
                    BolReGlod = true;
                }
                return BolReGlod;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion
    }
}
