/*
 * Ends or looks for running processes whose names contain a given text, scanning the list from
 * Process.GetProcesses each time.
 */
using System.Diagnostics;
using System;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// 结束进程、打开进程，进程是否运行
    /// </summary>
    public static class ProcessOpen
    {
        /// <summary>
        /// 结束进程
        /// </summary>
        /// <param name="processName">进程名</param>
        public static void KillProcess(string processName)
        {
            Process myproc = new Process();
            try
            {
                Process[] myprocesses = Process.GetProcesses();
                foreach (Process item in myprocesses)
                {
                    // The match is a case-sensitive substring test. Only the first matching
                    // process is killed before the loop stops, so other matching instances keep
                    // running.
                    if (item.ProcessName.Contains(processName))
                    {
                        item.Kill();

                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure while listing or killing is wrapped in a new exception that keeps
                // the original as its inner exception.
                throw new Exception("", exc);
            }
        }

        /// <summary>
        /// 程序是否在运行
        /// </summary>
        /// <param name="processName">进程名</param>
        /// <returns>true存在，false不存在</returns>
        public static bool IsHaveProcess(string processName)
        {
            Process myproc = new Process();
            //得到所有打开的进程   
            try
            {
                Process[] myprocesses = Process.GetProcesses();
                // Both names are upper-cased, so the match ignores case: "excel" matches a process
                // named EXCEL.
                Process ps = myprocesses.FirstOrDefault(h => h.ProcessName.ToUpper().Contains(processName.ToUpper()));
                if (ps != null) return true;
            }
            catch (Exception)
            {
                // A failure while reading process names reports false instead of throwing.
                return false;
            }

            return false;
        }
    }
}
