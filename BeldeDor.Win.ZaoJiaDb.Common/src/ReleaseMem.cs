/*
 * Forces a full garbage collection on demand through a static method; the class holds no state.
 */
namespace BeldeDor.Win.ZaoJiaDb.Common
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public class ReleaseMem
    {
        [DllImport("kernel32.dll", EntryPoint="SetProcessWorkingSetSize")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RefreshMemory(bool isApi = false)
        {
            GC.Collect();
            // Finalizers run between the two collections, so objects freed only by finalization
            // are reclaimed by the second Collect instead of waiting for a later cycle.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            if (isApi && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReleaseMem()
        {
        }
    }
}
