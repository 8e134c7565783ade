/*
 * Forces full garbage collection and, when isApi is set on Windows NT, asks Windows to trim this
 * process's working set.
 */
using System;
using System.Runtime.InteropServices;

namespace BeldeDor.Win.ZaoJia.Common
{
    public class ReleaseMem
    {
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, int minSize, int maxSize);
        
        public static void RefreshMemory(bool isApi = false)
        {
            GC.Collect();
            // Finalizers run between the two collections, so the second collection can reclaim
            // objects they released.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            if (isApi)
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    SetProcessWorkingSetSize((IntPtr)(-1), -1, -1);
            }
        }
    }
}
