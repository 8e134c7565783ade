/*
 * Shows a Windows Forms message box with the given text, caption, buttons, icon and default
 * button, and returns the button the user chose.
 */
namespace BeldeDor.Win.ZaoJia
{
    using System.Windows.Forms;

    public class ExpMessageBox
    {
        public static System.Windows.Forms.DialogResult Show(IWin32Window owner, string messageBoxText, string caption, MessageBoxButtons button, MessageBoxIcon icon, bool bolExitProcess = true, MessageBoxDefaultButton defaultResult = MessageBoxDefaultButton.Button1)
        {
            DialogResult retult = DialogResult.OK;
            // A null owner takes the overload without an owner, so the box is not parented to any
            // window.
            if (owner != null)
            {
                retult = System.Windows.Forms.MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult);
            }
            else
            {
                retult = System.Windows.Forms.MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
            }
            return retult;
        }
    }
}
