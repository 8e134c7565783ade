using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using System;

namespace ShowProgressByProcess
{
    /// <summary>
    /// 本类用于处理已启动的进程，向其发送消息以及实现已启动进程主窗口的用户交互操作。
    /// </summary>
    public static class InterAction
    {
        /// <summary>
        /// 查找窗体或控件
        /// </summary>
        /// <param name="lpClassName"></param>
        /// <param name="lpWindowName"></param>
        /// <returns></returns>
        public static IntPtr FindWindow(string lpClassName, string lpWindowName)
        {
            // Thin wrappers over DllAPIHelp so callers depend on this class only; return values
            // pass through unchanged.
            return DllAPIHelp.FindWindow(lpClassName, lpWindowName);
        }

        /// <summary>
        /// 检查本地系统的网络连接状态
        /// </summary>
        /// <param name="dwFlag"></param>
        /// <param name="dwReserved"></param>
        /// <returns></returns>
        public static bool InternetGetConnectedState(out int dwFlag, int dwReserved)
        {
            return DllAPIHelp.InternetGetConnectedState(out dwFlag, dwReserved);
        }

        /// <summary>
        /// bVk is a virtual-key code from 1 to 254; bScan and dwExtraInfo are normally 0; dwFlags 2
        /// marks key-up.
        /// </summary>
        public static void keybd_event(
            byte bVk,    //虚 virtual-key拟键代码（1-254）
            byte bScan,// 0
            uint dwFlags,  //如果是key up 就是2
            uint dwExtraInfo  // 0
        )
        {
            DllAPIHelp.keybd_event(bVk, bScan, dwFlags, dwExtraInfo);
        }

        /// <summary>
        /// 激活窗体
        /// </summary>
        /// <param name="hWnd">将要被激活的窗体的句柄</param>
        /// <returns>如果在此之前窗口有激活的情况下返回值非零。 如果在此之前没有窗口被激活，返回值为零。</returns>
        public static IntPtr SetActiveWindow(IntPtr hWnd)
        {
            return DllAPIHelp.SetActiveWindow(hWnd);
        }

        /// <summary>
        /// 显示窗体，激活并调用指定窗口
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            return DllAPIHelp.SetForegroundWindow(hWnd);
        }

        public static int SetProcessWorkingSetSize(IntPtr proc, int min, int max)
        {
            return DllAPIHelp.SetProcessWorkingSetSize(proc, min, max);
        }

        /// <summary>
        /// 显示窗口句柄
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        public static bool ShowWindow(IntPtr hWnd)
        {
            return DllAPIHelp.ShowWindow(hWnd);
        }

        /// <summary>
        /// 设置指定窗体显示的状态
        /// </summary>
        /// <param name="hWnd">窗口句柄</param>
        /// <param name="nCmdShow"></param>
        /// <returns></returns>
        public static bool ShowWindowAsync(IntPtr hWnd, int nCmdShow)
        {
            return DllAPIHelp.ShowWindowAsync(hWnd, nCmdShow);
        }

        /// <summary>
        /// Sends WM_CLOSE, so the target window is asked to close as if the user closed
        /// it; returns the window's reply.
        /// </summary>
        public static int ColseByHandle(IntPtr handle)
        {
            return DllAPIHelp.SendMessage(handle, DllAPIHelp.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
