/*
 * Exposes a static wrapper in this namespace over BeldeDor.WPF.ConvertData.WaitingDlg.
 * ExitSplasher, InitSplasher, SetProgress and CloseProcessExe forward their arguments unchanged,
 * while SetMessage re-runs InitSplasher with fixed progress and indeterminate values.
 */
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia
{
    public class WaitingDlg
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ExitSplasher()
        {
            BeldeDor.WPF.ConvertData.WaitingDlg.ExitSplasher();
        }

        /// <summary>
        /// With no arguments, the call passes the loading message, progress 1.0 and IsIndeter
        /// false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitSplasher(string strMsg = "正在加载......", double Progress = 1.0, bool IsIndeter = false)
        {
            BeldeDor.WPF.ConvertData.WaitingDlg.InitSplasher(strMsg, Progress, IsIndeter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetMessage(string strMsg)
        {
            // Routes the new text through InitSplasher, so every message also resets progress to
            // 1.0 and IsIndeter to false.
            BeldeDor.WPF.ConvertData.WaitingDlg.InitSplasher(strMsg, 1.0, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetProgress(double progress)
        {
            BeldeDor.WPF.ConvertData.WaitingDlg.SetProgress(progress);
        }
        public WaitingDlg() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloseProcessExe()
        {
            BeldeDor.WPF.ConvertData.WaitingDlg.CloseProcessExe();
        }

    }
}
