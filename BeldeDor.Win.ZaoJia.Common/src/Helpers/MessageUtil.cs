/*
 * Small WinForms helpers: a Yes/No message box with a fixed caption, and an input box built in
 * code that returns the typed text or null.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ZaoJia.Common.Helpers
{
    public class MessageUtil
    {
        /// <summary>
        /// Shows the message with Yes and No buttons and returns the button that closed the box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DialogResult ShowYesNoAndError(string strMsg)
        {
            return MessageBox.Show(strMsg, "提示", MessageBoxButtons.YesNo);
        }

        /// <summary>
        /// Builds a 220 by 150 dialog centered on screen with a label, a text box prefilled with
        /// Default and fully selected, and OK and cancel buttons. OK is the accept button, so Enter
        /// confirms.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string InputBox(string Caption, string Hint, string Default)
        {
            Form Dialogo = new Form();
            Dialogo.MinimizeBox = false;
            Dialogo.MaximizeBox = false;
            Dialogo.StartPosition = FormStartPosition.CenterScreen;
            Dialogo.Width = 220;
            Dialogo.Height = 150;
            Dialogo.Text = Caption;
            Label Etiqueta = new Label();
            Etiqueta.Text = Hint;
            Etiqueta.Left = 10;
            Etiqueta.Top = 20;
            Etiqueta.Parent = Dialogo;
            Etiqueta.AutoSize = true;
            TextBox Entrada = new TextBox();
            Entrada.Left = 30;
            Entrada.Top = 45;
            Entrada.Width = 160;
            Entrada.Parent = Dialogo;
            Entrada.Text = Default;
            Entrada.SelectAll();
            Button Confirmar = new Button();
            Confirmar.Left = 30;
            Confirmar.Top = 80;
            Confirmar.Parent = Dialogo;
            Confirmar.Text = "确定";
            Dialogo.AcceptButton = Confirmar;
            Confirmar.DialogResult = DialogResult.OK;
            Button Cancelar = new Button();
            Cancelar.Left = 120;
            Cancelar.Top = 80;
            Cancelar.Parent = Dialogo;
            Cancelar.Text = "取消";
            Cancelar.DialogResult = DialogResult.Cancel;
            // Only OK returns the text; Cancel or closing the window gives null. The text is read
            // before the finally block disposes the form.
            if (Dialogo.ShowDialog() == DialogResult.OK)
            {
                try { return Entrada.Text; }
                finally { Dialogo.Dispose(); }
            }
            else
            {
                try { return null; }
                finally { Dialogo.Dispose(); }
            }
        }
    }
}
