/*
 * Modal text prompt whose result is simply the text box contents after the dialog closes. Enter or
 * OK keep the text; Escape or Cancel clear it first, so a cancel returns an empty string that the
 * caller cannot tell apart from an emptied field.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon;


namespace BeldeDor.WPF.ZaoJia
{
    /// <summary>
    /// InputBox.xaml 的交互逻辑
    /// </summary>
    public partial class InputBox : RibbonWindow
    {
        public InputBox()
        {
            InitializeComponent();
        }

        #region Private Methods
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.Close();
            }
            else if (e.Key == Key.Escape)
            {
                txtData.Text = string.Empty;
                this.Close();
            }
        }

        /// <summary>
        /// Focusing and selecting all once rendered lets the first keystroke replace the prefilled
        /// value.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            txtData.Focus();
            txtData.Select(0, txtData.Text.Length);
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            txtData.Text = string.Empty;
            this.Close();
        }

        public static string ShowInputBox(string Title, string keyInfo, string data)
        {
            InputBox box = new InputBox();
            box.Owner = Application.Current.MainWindow;
            box.ApplicationName = Title;
            box.txtData.Text = data;
            // A blank or whitespace-only keyInfo leaves the label text from the XAML unchanged.
            if (keyInfo.Trim() != string.Empty)
                box.lblInfo.Text = keyInfo;
            // Any keyInfo containing this fixed marker text is drawn in red.
            if (keyInfo.Contains("您在"))
            {
                box.lblInfo.Foreground = new SolidColorBrush(Colors.Red);
            }
            // ShowDialog blocks until a close path runs, so txtData is read after any clearing
            // done there.
            box.ShowDialog();
            return box.txtData.Text;
        }
        #endregion



    }
}
