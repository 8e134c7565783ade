/*
 * Static pass-through layer over DllAPIHelp: each public method forwards its arguments unchanged
 * to the member of the same name and returns that member's result, adding no checks. Together they
 * cover finding, activating and showing windows, simulating keystrokes, querying the connected
 * state, setting a process's working-set size and closing a window by handle.
 */
using System;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Common.DllAPI
{
    public static class InterAction
    { 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr FindWindow(string lpClassName, string lpWindowName)
        {
            return DllAPIHelp.FindWindow(lpClassName, lpWindowName);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool InternetGetConnectedState(out int dwFlag, int dwReserved)
        {
            // The flags value written by DllAPIHelp comes back to the caller through the out
            // parameter.
            return DllAPIHelp.InternetGetConnectedState(out dwFlag, dwReserved);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void keybd_event(byte bVk, byte bScan, uint dwFlags, uint dwExtraInfo)
        {
            DllAPIHelp.keybd_event(bVk, bScan, dwFlags, dwExtraInfo);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr SetActiveWindow(IntPtr hWnd)
        {
            return DllAPIHelp.SetActiveWindow(hWnd);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            return DllAPIHelp.SetForegroundWindow(hWnd);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SetProcessWorkingSetSize(IntPtr proc, int min, int max)
        {
            return DllAPIHelp.SetProcessWorkingSetSize(proc, min, max);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShowWindow(IntPtr hWnd)
        {
            return DllAPIHelp.ShowWindow(hWnd);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShowWindowAsync(IntPtr hWnd, int nCmdShow)
        {
            return DllAPIHelp.ShowWindowAsync(hWnd, nCmdShow);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ColseByHandle(IntPtr handle)
        {
           // Sending WM_CLOSE with zero parameters asks the window to close instead of ending its
           // process, so the window can still refuse. The return value is whatever SendMessage
           // reports.
           return  DllAPIHelp.SendMessage(handle, DllAPIHelp.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }
    }

}
