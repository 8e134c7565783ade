/*
 * Pumps the current thread's WPF dispatcher until queued work down to Background priority has run,
 * so UI changes can reach the screen while a long task holds the UI thread.
 */
using System;
using System.Windows.Threading;
using System.Security.Permissions;


namespace BeldeDor.WPF.ConvertData
{
    //界面刷新公共类
    public class DispatcherHelper
    {
     
        /// <summary>
        /// 界面刷新
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            // The callback is queued at Background priority, so it runs only after higher-priority
            // work such as rendering and input. It then ends the nested loop that PushFrame
            // starts.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                                                     new DispatcherOperationCallback(exitFrames), frame);
            try
            {
                Dispatcher.PushFrame(frame);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private static object exitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;

            return null;
        }
    }
}
