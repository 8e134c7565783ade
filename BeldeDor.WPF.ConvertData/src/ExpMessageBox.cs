/*
 * Closes the waiting dialog and then shows a standard WPF message box. When bolExitProcess is
 * false, nothing is closed or shown and the caller gets OK.
 */
using System.Windows;


namespace BeldeDor.WPF.ConvertData
{

    /// <summary>
    /// 消息框，显示前先关闭等待窗体
    /// </summary>
    public class ExpMessageBox
    {

        /// <summary>
        /// 调用显示消息框
        /// </summary>
        public static MessageBoxResult Show(System.Windows.Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, bool bolExitProcess = true, MessageBoxResult defaultResult = MessageBoxResult.None, MessageBoxOptions options = MessageBoxOptions.None)
        {
            MessageBoxResult mbr = MessageBoxResult.OK;
            if (bolExitProcess)
            {
                // This also ends the external waiting process, if one was started, so nothing is
                // left on screen over the box.
                WaitingDlg.ExitSplasher();
            }
            else
            {
                return mbr;
            }
         

            // A null owner uses the ownerless overload, so the box is not tied to any window.
            if (owner != null)
            {
                mbr = MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult, options);
            }
            else
            {
                mbr = MessageBox.Show(messageBoxText, caption, button, icon, defaultResult, options);
            }

            return mbr;
        }


    }
}
