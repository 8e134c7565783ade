/*
 * A one-line text entry dialog: releasing Enter in the text box or clicking OK copies the text
 * into m_strIn and closes the window. Closing it any other way leaves m_strIn empty.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Input.xaml 的交互逻辑
    /// </summary>
    public partial class Input : RibbonWindow
    {
        public string m_strIn;
        public Input()
        {
            // Cleared first so a caller reading m_strIn after a cancelled dialog gets an empty
            // string, not null.
            m_strIn = "";
            InitializeComponent();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            m_strIn = txtIn.Text;
            this.Close();
        }

        private void txtIn_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    m_strIn = txtIn.Text;
                    this.Close();
                    break;
                default:
                    break;
            }
        }
    }
}
