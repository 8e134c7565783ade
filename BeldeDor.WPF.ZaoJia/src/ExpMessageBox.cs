/*
 * Shows a WPF MessageBox, owned by the given window when there is one, but only when
 * bolExitProcess is true. Otherwise it returns OK and shows nothing.
 */
using System.Windows;

namespace BeldeDor.WPF.ZaoJia
{
    public class ExpMessageBox
    {
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption,
                                            MessageBoxButton button, MessageBoxImage icon, bool bolExitProcess = true,
                                            MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            MessageBoxResult result = MessageBoxResult.OK;

            // ExitSplasher runs before the box opens. When bolExitProcess is false, the caller
            // gets OK with no prompt shown, so that result is not a user's choice.
            if (bolExitProcess) WaitingDlg.ExitSplasher();
            else return result;

            if (owner != null)
            {
                // A defaultResult of None selects the overloads that take no default-button
                // argument.
                if (defaultResult == MessageBoxResult.None)
                {
                    result = MessageBox.Show(owner, messageBoxText, caption, button, icon);
                }
                else
                {
                    result = MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult);
                }
            }
            else
            {
                if (defaultResult == MessageBoxResult.None)
                {
                    result = MessageBox.Show(messageBoxText, caption, button, icon);
                }
                else
                {
                    result = MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
                }
            }
            return result;
        }

    }

}
