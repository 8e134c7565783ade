/*
 * Keeps one lazily created instance that appends timestamped entries to one log file per day under
 * the data directory, and offers two static helpers that overwrite a file with a string or a byte
 * array. The constructor creates the log directory, and WriteLog keeps a writer open between
 * calls, replacing it when the day changes. Each method reports an exception by returning false
 * instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.WPF.ZaoJia.Common.IO
{
    public class SaveOpen
    {
        private FileStream fileStreamLog;
        private StreamWriter streamWriterLog;
        /// <summary>
        /// Created on the first getInstance call; every later call returns this same object.
        /// </summary>
        private static SaveOpen instance;
        private string logDir;
        /// <summary>
        /// Path of the file the open writer targets; each write compares it with today's path to
        /// detect a change of day.
        /// </summary>
        private string currentLogFilePath;

        private SaveOpen()
        {
            //初始化log目录
            Init();
        }

        public static SaveOpen getInstance()
        {
            if (instance == null) { instance = new SaveOpen(); }
            return instance;
        }

        /// <summary>
        /// 初始化log目录
        /// </summary>
        private void Init()
        {
            logDir = DirHelper.DataDir + @"\Log\";
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }
        }

        /// <summary>
        /// 记录Log
        /// </summary>
        /// <param name="log"></param>
        /// <returns></returns>
        public bool WriteLog(string log)
        {
            // Locking the instance serializes callers, so entries from different threads don't
            // interleave in the shared writer.
            lock (this)
            {
                const string logFileExt = ".log";
                string logFilePath;//日志文件名

                try
                {
                    //创建目录
                    if (!Directory.Exists(logDir))
                    {
                        Directory.CreateDirectory(logDir);
                    }

                    DateTime date = DateTime.Now;//日志文件名
                    logFilePath = logDir + date.ToString("yyyy-MM-dd") + logFileExt;
                    //记录log
                    if (this.fileStreamLog != null && this.fileStreamLog.CanWrite && logFilePath != this.currentLogFilePath)
                    {
                        // Closing the writer also closes fileStreamLog, so CanWrite turns false
                        // and the next check opens the new day's file.
                        this.streamWriterLog.Close();
                    }
                    if (this.fileStreamLog == null || !this.fileStreamLog.CanWrite)
                    {
                        // Append mode creates the file if it is missing and otherwise starts at
                        // its end, so a restart continues the same daily file.
                        this.fileStreamLog = new FileStream(logFilePath, FileMode.Append);
                        this.streamWriterLog = new StreamWriter(this.fileStreamLog, Encoding.Unicode);
                        this.currentLogFilePath = logFilePath;
                    }
                    // Each entry is a line break, then "** yyyy-MM-dd HH:mm:ss:ffff ** ", the
                    // message and a closing newline.
                    StringBuilder returnVal = new StringBuilder();
                    returnVal.Append(this.streamWriterLog.NewLine);
                    returnVal.Append("** ");
                    returnVal.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff"));
                    returnVal.Append(" ** ");
                    returnVal.Append(log);
                    this.streamWriterLog.Write(returnVal.AppendLine());
                    // Flushing after every entry writes the text out at once, since the writer
                    // stays open between calls.
                    this.streamWriterLog.Flush();
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        public static Boolean SaveFileOfString(String strfilepath, string strInput)
        {
            try
            {
                // FileMode.Create replaces any existing file, and FileShare.None keeps other
                // openers out while it is written.
                FileStream fs = new FileStream(strfilepath, FileMode.Create, FileAccess.Write, FileShare.None);
                StreamWriter sw = new StreamWriter(fs);
                fs.SetLength(0);
                sw.Write(strInput);
                sw.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static Boolean SaveFileOfBytes(String strfilepath, byte[] bytes)
        {
            try
            {
                FileStream fs = new FileStream(strfilepath, FileMode.Create, FileAccess.Write, FileShare.None);
                BinaryWriter w = new BinaryWriter(fs);
                // Writes the raw bytes with no length prefix; a null array throws, so the method
                // returns false.
                w.Write(bytes);
                w.Close();
                fs.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
