/*
 * A dialog that lets the user pick one of two fixed table titles and leaves the choice in
 * StrBiaoTi for the caller. On load it fills the combo, preselects the index given to the
 * constructor, and starts a five-second timer. OK or the timer tick closes the window with the
 * combo's current text, while No always returns the first title.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeBT.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeBT
    {
        System.Windows.Threading.DispatcherTimer Jishiqi;
        int m_intlx;
        public string StrBiaoTi;
        public frmXuanZeBT(int intLX)
        {
            InitializeComponent();
            StrBiaoTi = "";
            m_intlx = intLX;
            Jishiqi = new System.Windows.Threading.DispatcherTimer();
            
        }

        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            StrBiaoTi = cmb_BT.SelectedItem.ToString ();
            this.Close();
        }

        private void btn_No_Click(object sender, RoutedEventArgs e)
        {
            // Ignores the combo and always returns the first of the two titles.
            StrBiaoTi = "清标表";
            this.Close();
        }


        private void Jishiqi_Tick(object sender, EventArgs e)
        {
            // Fires if the user has not acted within the interval, closing the dialog with
            // whatever is selected.
            StrBiaoTi = cmb_BT.SelectedItem.ToString();
            this.Close();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Jishiqi != null)
                Jishiqi.Stop();
            // Stopping the timer here keeps Tick from firing after the window has unloaded.
            Jishiqi = null;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cmb_BT.Items.Add("清标表");
            cmb_BT.Items.Add("其他表");
            // The constructor's value is used directly as the combo index: 0 selects the first
            // title, 1 the second.
            cmb_BT.SelectedIndex = m_intlx;
            Jishiqi.Tick += new EventHandler(Jishiqi_Tick);
            Jishiqi.Interval = new TimeSpan(0, 0, 5);
            Jishiqi.Start();

        }
    }
}
