/*
 * Wraps FtpWebRequest calls for listing, uploading, downloading, deleting and creating folders on
 * an FTP server, plus a folder-existence check. Every method builds a fresh passive-mode request
 * from a user name, a password and a URL. Upload, Delete, Download and MakeDir form that URL by
 * concatenating ftpPath with a name, so ftpPath must end with a separator. There is no shared
 * connection or state, so calls can come in any order. Failures are reported differently:
 * GetFilePath gives null, Upload and CheckDirectoryExist give false, MakeDir gives nothing, and
 * Delete and Download throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class FtpHelper
    {
        /// <summary>
        /// A single shared instance; the class has no other fields, so each call stands alone.
        /// </summary>
        public static readonly FtpHelper Instance = new FtpHelper();

        /// <summary>
        /// Returns the entry names from a plain name listing of ftpPath, one array element per
        /// entry, or null on any failure.
        /// </summary>
        public string[] GetFilePath(string userId, string pwd, string ftpPath)
        {
            StringBuilder result = new StringBuilder();
            try
            {
                FtpWebRequest requestFileList = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath));
                requestFileList.UseBinary = true;
                requestFileList.Credentials = new NetworkCredential(userId, pwd);
                requestFileList.Method = WebRequestMethods.Ftp.ListDirectory;
                requestFileList.UsePassive = true;
                WebResponse response = requestFileList.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());
                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append("\n");
                    line = reader.ReadLine();
                }
                // Lines are joined with "\n" and the last separator removed before splitting, so
                // "a.txt" and "b.txt" become "a.txt\nb.txt" and then a two-element array. An empty
                // listing makes LastIndexOf return -1, Remove throws, and the catch returns null.
                result.Remove(result.ToString().LastIndexOf('\n'), 1);
                reader.Close();
                response.Close();
                return result.ToString().Split('\n');

            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// 上传文件  是用现有文件名   返回上传成功或失败
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="pwd"></param>
        /// <param name="ftpPath"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool Upload(string userId, string pwd, string filename, string ftpPath, string StrGuid)
        {
            // The remote name is ftpPath plus StrGuid plus the local file's extension, so
            // C:\data\plan.xlsx with StrGuid "abc" uploads to ftpPath + "abc.xlsx". The local
            // file's base name is not used.
            FileInfo fileInf = new FileInfo(filename);
           
            FtpWebRequest reqFTP;
            // 根据uri创建FtpWebRequest对象 
            reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath + StrGuid + Path.GetExtension(filename)));
            // ftp用户名和密码
            reqFTP.Credentials = new NetworkCredential(userId, pwd);
            // 默认为true，连接不会被关闭
            // 在一个命令之后被执行
            reqFTP.UsePassive = true;
            reqFTP.KeepAlive = false;
            // 指定执行什么命令
            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
            // 指定数据传输类型
            reqFTP.UseBinary = true;
            // 上传文件时通知服务器文件的大小
            reqFTP.ContentLength = fileInf.Length;
            // 缓冲大小设置为2kb
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            int contentLen;
            // 打开一个文件流 (System.IO.FileStream) 去读上传的文件
            FileStream fs = fileInf.OpenRead();
            // The local file is opened before the try, so a missing or locked file throws to the
            // caller instead of returning false. Errors from the FTP stream or from the reads
            // return false.
            try
            {
                // 把上传的文件写入流
                Stream strm = reqFTP.GetRequestStream();
                // 每次读文件流的2kb
                contentLen = fs.Read(buff, 0, buffLength);
                // 流内容没有结束
                while (contentLen != 0)
                {
                    // 把内容从file stream 写入upload stream
                    strm.Write(buff, 0, contentLen);
                    // Read returns 0 only at end of file, so the loop sends the file in chunks of
                    // up to 2048 bytes. A 5000-byte file goes up as 2048, 2048 and 904 bytes.
                    contentLen = fs.Read(buff, 0, buffLength);
                }
                // 关闭两个流
                strm.Close();
                fs.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="pwd"></param>
        /// <param name="ftpPath"></param>
        /// <param name="fileName"></param>
        public void Delete(string userId, string pwd, string ftpPath, string fileName)
        {
            try
            {
                // The target is ftpPath + fileName, so ftpPath needs its trailing "/". Errors such
                // as a missing remote file reach the caller.
                FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath + fileName));
                ftp.Method = WebRequestMethods.Ftp.DeleteFile;
                ftp.UseBinary = true;
                ftp.Credentials = new NetworkCredential(userId, pwd);
                ftp.UsePassive = true;

                FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                // The response is closed after reading its status. Failures rethrow with the stack trace reset.
                string responseStatusDescription = response.StatusDescription;
                response.Close();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="pwd"></param>
        /// <param name="ftpPath"></param>
        /// <param name="filePath"></param>
        /// <param name="fileName"></param>
        public void Download(string userId, string pwd, string ftpPath, string filePath, string fileName)
        {
            FileStream outputStream = null;
            FtpWebResponse response = null;
            try
            {
                FtpWebRequest ftp;
                // The local file is created or overwritten before the request is sent, so a failed
                // download can leave an empty or partial file at that path.
                outputStream = new FileStream(filePath + "\\" + fileName, FileMode.Create);
                ftp = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath + fileName));
                ftp.Method = WebRequestMethods.Ftp.DownloadFile;
                ftp.UseBinary = true;
                ftp.Credentials = new NetworkCredential(userId, pwd);
                ftp.UsePassive = true;
                response = (FtpWebResponse)ftp.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                long cl = response.ContentLength;
                int bufferSize = 2048;
                int readCount;
                byte[] buffer = new byte[bufferSize];
                readCount = ftpStream.Read(buffer, 0, bufferSize);
                // Copies the response body in reads of up to 2048 bytes until Read returns 0.
                while (readCount > 0)
                {
                    outputStream.Write(buffer, 0, readCount);
                    readCount = ftpStream.Read(buffer, 0, bufferSize);
                }
                ftpStream.Close();
                outputStream.Close();
                response.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally closes the response and the file whether or not the body succeeded,
                // covering paths where an exception skipped the closes above.
                if (response != null) response.Close();
                if (outputStream != null) outputStream.Close();
            }
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="pwd"></param>
        /// <param name="ftpPath"></param>
        /// <param name="dirName"></param>
        public void MakeDir(string userId, string pwd, string ftpPath, string dirName)
        {
            try
            {
                // Creates ftpPath + dirName. Every error is swallowed, including a server refusal
                // for a folder that already exists, so the caller gets no sign of success or
                // failure.
                FtpWebRequest reQ = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath + dirName));
                reQ.Credentials = new NetworkCredential(userId, pwd);
                reQ.UsePassive = true;
                reQ.KeepAlive = false;
                reQ.Method = WebRequestMethods.Ftp.MakeDirectory;
                FtpWebResponse response = (FtpWebResponse)reQ.GetResponse();
                response.Close();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 检查文件夹是否存在
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="pwd"></param>
        /// <param name="ftpPath"></param>
        /// <param name="dirName"></param>
        /// <returns></returns>
        public bool CheckDirectoryExist(string userId, string pwd, string ftpPath, string dirName)
        {
            bool IsExist = false;
            try
            {
                // The detailed listing is of ftpPath itself, and dirName is looked for among its
                // entries.
                FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath));
                reqFTP.Credentials = new NetworkCredential(userId, pwd);
                reqFTP.UsePassive = true;
                reqFTP.KeepAlive = false;
                reqFTP.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                FtpWebResponse WebResponse = (FtpWebResponse)reqFTP.GetResponse();

                StreamReader reader = new StreamReader(WebResponse.GetResponseStream(), Encoding.Default);

                StringBuilder result = new StringBuilder();
                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append("|");
                    line = reader.ReadLine();
                }

                // Lines are joined with "|" and split again, which leaves a trailing empty entry
                // that never matches.
                string[] list = result.ToString().Split('|');
                for (int i = 0; i < list.Length; i++)
                {
                    // Only listing lines containing "<DIR>", as in MS-DOS style listings, count as
                    // folders. The text after the marker is trimmed and compared with dirName
                    // exactly and case-sensitively, so "  <DIR>          Reports" yields
                    // "Reports". Unix-style lines never match.
                    if (list[i].Contains("<DIR>"))
                    {
                        int dirPos = list[i].IndexOf("<DIR>");
                        string tempDir = list[i].Substring(dirPos + 5).Trim();
                        if (tempDir == dirName)
                        {
                            IsExist = true;
                            break;
                        }
                    }
                }

                reader.Close();
                reader.Dispose();

                WebResponse.Close();
            }
            catch (Exception)
            {
            }
            // Any failure, such as a bad path or login, yields false, the same result as a folder
            // that was not found.
            return IsExist;
        }


    }
}
