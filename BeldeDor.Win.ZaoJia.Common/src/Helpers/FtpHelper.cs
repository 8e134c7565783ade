/*
 * Wraps FtpWebRequest for listing, uploading, deleting, downloading, creating directories and
 * checking whether a directory exists. Each method builds its own request with the credentials it
 * is given and passive mode, and no state is shared between calls. The shared Instance has no
 * fields. Remote names are joined to ftpPath by plain concatenation, so ftpPath needs its trailing
 * slash. Failures are handled differently per method: GetFilePath gives null, Upload and
 * CheckDirectoryExist give false, MakeDir drops the error, and Delete and Download rethrow.
 */
using System;
using System.Net;
using System.Text;
using System.IO;

namespace BeldeDor.Win.ZaoJia.Common.Helpers
{
    public class FtpHelper
    {
        public static readonly FtpHelper Instance = new FtpHelper();
        /// <summary>
        /// Returns the raw LIST lines from the server, one array element per line, without parsing
        /// them.
        /// </summary>
        public string[] GetFilePath(string userId, string pwd, string ftpPath)
        {
            StringBuilder result = new StringBuilder();
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath));
                request.UseBinary = true;
                request.Credentials = new NetworkCredential(userId, pwd);
                request.Method = "LIST";
                request.UsePassive = true;
                WebResponse response = request.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());
                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append("\n");
                    line = reader.ReadLine();
                }
                // Drops the final newline so Split yields no empty last element; for example
                // "a\nb\n" becomes ["a","b"]. On an empty listing LastIndexOf gives -1, Remove
                // throws, and the catch returns null.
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
        /// Stores the local file remotely as ftpPath + StrGuid + the original extension. For
        /// example, "x.pdf" with StrGuid "abc" becomes ftpPath + "abc.pdf". Returns true once every
        /// byte has been written and the request stream closed.
        /// </summary>
        public bool Upload(string userId, string pwd, string filename, string ftpPath, string StrGuid)
        {
            //1.创建上传文件信息
            FileInfo fileInfo = new FileInfo(filename);
            //2.创建上传请求
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath + StrGuid + Path.GetExtension(filename)));

            request.Credentials = new NetworkCredential(userId, pwd);
            //请求完毕之后关闭连接.
            request.UsePassive = true;
            request.KeepAlive = false;
            //4.传输的协议
            request.Method = "STOR";
            //5.给服务器传输一个二进制数据
            request.UseBinary = true;
            //6.告知服务器长度
            request.ContentLength = fileInfo.Length;
            int bufferSize = 2048;
            byte[] buffer = new byte[bufferSize];
            int length;
            //8.要打开一个文件的流
            FileStream fs = fileInfo.OpenRead();
            try
            {
                Stream stream = request.GetRequestStream();
                //11.传输 => 每次传输的文件大小=>最大 = 设置的缓冲区大小
                length = fs.Read(buffer, 0, bufferSize);
                // Read returns 0 only at end of file; each pass writes at most 2048 bytes.
                while (length != 0)
                {
                    stream.Write(buffer, 0, length);
                    length = fs.Read(buffer, 0, bufferSize);
                }
                //12.关闭所有连接通道
                stream.Close();
                fs.Close();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

       /// <summary>
       /// Deletes ftpPath + fileName; a refusal from the server surfaces as an exception from
       /// GetResponse and is rethrown to the caller.
       /// </summary>
       public void Delete(string userId, string pwd, string ftpPath, string fileName)
        {
            try
            {
                //1、创建删除的请求
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath + fileName));
                //2、告诉服务器你的请求是执行删除操作
                request.Method = "DELE";
                //UseBinary设为true之后，WebRequest方法将使用二进制格式进行传输数据。
                request.UseBinary = true;
                request.Credentials = new NetworkCredential(userId, pwd);
                request.UsePassive = true;
                //4、获取FTP服务器返回的响应
                FtpWebResponse response;
                response = (FtpWebResponse)request.GetResponse();
                string describe = response.StatusDescription;
                response.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

       /// <summary>
       /// Copies ftpPath + fileName into filePath\fileName; FileMode.Create replaces any existing
       /// local file.
       /// </summary>
       public void Download(string userId, string pwd, string ftpPath, string filePath, string fileName)
        {
            FileStream outputStream = null;
            FtpWebResponse response = null;
            try
            {
                //1、创建文件流
                outputStream = new FileStream(filePath + @"\" + fileName, FileMode.Create);
                //2、创建下载的请求，创建获取FTP服务器返回的响应
                FtpWebRequest request;
                request = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath + fileName));
                request.Method = "RETR";
                //UseBinary设为true之后，WebRequest方法将使用二进制格式进行传输数据。
                request.UseBinary = true;
                request.Credentials = new NetworkCredential(userId, pwd);
                request.UsePassive = true;
                //4、获取FTP服务器返回的响应
                response = (FtpWebResponse)request.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                long cl = response.ContentLength;
                //3、开一缓冲区
                int bufferSize = 2048;
                int readCount;
                byte[] buffer = new byte[bufferSize];
                //4、都开始实际从FTP服务器读取文件的内容
                readCount = ftpStream.Read(buffer, 0, bufferSize);
                // The copy loop ends when the server stream reports 0 bytes read.
                while (readCount > 0)
                {
                    outputStream.Write(buffer, 0, readCount);
                    readCount = ftpStream.Read(buffer, 0, bufferSize);
                }
                //4、关闭 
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
                // The finally block closes the response and the local file on every path,
                // including after an exception.
                if (response != null) response.Close();
                if (outputStream != null) outputStream.Close();
            }
        }

       /// <summary>
       /// Creates the directory ftpPath + dirName. Errors are caught and dropped, so a caller that
       /// needs the outcome should check with CheckDirectoryExist.
       /// </summary>
       public void MakeDir(string userId, string pwd, string ftpPath, string dirName)
        {
            try
            {
                //1.创建一个网络请求 
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath + dirName));
                //2登录 凭证
                ftpWebRequest.Credentials = new NetworkCredential(userId, pwd);
                ftpWebRequest.UsePassive = true;
                ftpWebRequest.KeepAlive = false;//处理完请求，就关闭连接  
                //3获取请求方式=提交的类型
                ftpWebRequest.Method = "MKD";
                FtpWebResponse ftpResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
                ftpResponse.Close();//要记得关闭流
            }
            catch (Exception ex)
            {
            }
        }

       /// <summary>
       /// Lists ftpPath in detail and returns true only if some line holds "&lt;DIR&gt;" followed
       /// by exactly dirName. For example, "...  &lt;DIR&gt;   Reports" yields "Reports" after the
       /// token is skipped and the rest trimmed. The match is case-sensitive, and listings without
       /// the "&lt;DIR&gt;" token, such as Unix-style ones, never match.
       /// </summary>
       public bool CheckDirectoryExist(string userId, string pwd, string ftpPath, string dirName)
        {
            bool exist = false;
            try
            {
                //1.创建一个网络请求 
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath));
                //2登录 凭证 检验身份（UserName Password是相对于FTP服务器而言的）
                ftpWebRequest.Credentials = new NetworkCredential(userId, pwd);
                ftpWebRequest.UsePassive = true;
                ftpWebRequest.KeepAlive = false;//处理完请求，就关闭连接  

                ftpWebRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;

                //6. 做出响应
                FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();

                //7.得到一个流
                Stream streamResponse = ftpWebResponse.GetResponseStream();

                // Encoding.Default decodes names with the system code page, so names outside ASCII
                // compare only if the server uses the same encoding.
                var reader = new StreamReader(streamResponse, Encoding.Default);

                StringBuilder result = new StringBuilder();
                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append("|");
                    line = reader.ReadLine();
                }

                // The trailing '|' leaves an empty last element, which is harmless because it
                // holds no "<DIR>".
                string[] strs = result.ToString().Split('|');
                for (int start = 0; start < strs.Length; start++)
                {
                    //文件夹里面所有文件中只要有这个目录名存在就认为这个目录存在了   
                    if (strs[start].Contains("<DIR>"))
                    {
                        int i = strs[start].IndexOf("<DIR>");
                        string str = strs[start].Substring(i + 5).Trim();
                        if (str == dirName)
                        {
                            exist = true;
                            break;
                        }
                    }

                }

                reader.Close();
                reader.Dispose();
                ftpWebResponse.Close();
            }
            catch (Exception ex)
            {
            }
            // Any error while listing leaves exist false, so a failure reads the same as an absent
            // directory.
            return exist;
        }

    }
}
